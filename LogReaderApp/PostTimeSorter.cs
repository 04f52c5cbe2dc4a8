/*
 * Provides the two comparers that MainWindow sets as the post grid's CustomSort, one ordering
 * posts by time and one by text. Each casts its arguments to LogPost and negates the result when
 * sorting descending.
 */
using System.Collections;
using System.ComponentModel;

namespace LogReader
{
    internal class PostTimeSorter : IComparer
    {
        private readonly ListSortDirection _direction;
        
        public PostTimeSorter(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            var logPost1 = x as LogPost;
            var logPost2 = y as LogPost;

            // Two posts with no time also compare as equal here.
            if (logPost1.Time == logPost2.Time)
            {
                return 0;
            }
            // A post with no time compares as greater than one with a time, so it lands last
            // ascending, first descending.
            var comparison = (logPost1.Time < logPost2.Time || logPost2.Time == null) ? -1 : 1;
            // Negating turns, for example, a result of -1 into 1, which reverses the order for
            // descending sorts.
            if (_direction == ListSortDirection.Descending)
            {
                comparison *= -1;
            }
            return comparison;
        }
    }

    internal class PostBeskrivningSorter : IComparer
    {
        private readonly ListSortDirection _direction;
        public PostBeskrivningSorter(ListSortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            var logPost1 = x as LogPost;
            var logPost2 = y as LogPost;

            // The ordinal comparison uses character codes, so Z sorts before a. A null text sorts
            // before any string.
            var comparison = string.CompareOrdinal(logPost1.Text, logPost2.Text);
            if (_direction == ListSortDirection.Descending)
            {
                comparison *= -1;
            }
            return comparison;
        }
    }
}
