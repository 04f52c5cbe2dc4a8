/*
 * Loads the log file named by the first command-line argument and shows its sync runs in one grid.
 * The posts of the selected run appear in a second grid, filtered by four type checkboxes. A
 * five-second timer compares the file's last write time with the last time it recorded and enables
 * the update button when the file is newer. Loading is retried up to five times on
 * OpenFileException; any other load failure shows a message and closes the window. The post grid
 * sorts its description and time columns with custom comparers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace LogReader
{
    public partial class MainWindow
    {
        private string _filename;

        private readonly DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// The value is reset after the first load, so only writes made after the window opened
        /// enable the update button.
        /// </summary>
        private DateTime _logModifiedTime = DateTime.Now;

        private LogInfo _logInfo;

        public MainWindow()
        {
            InitializeComponent();
            
            // FirstOrDefault gives null when there are no arguments, and LoadLogInfo then shows a
            // message and closes the window.
            _filename = App.CommandLineArgs.FirstOrDefault();

            LoadLogInfo();
            _logModifiedTime = DateTime.Now;

            _timer.Tick += TimerOnTick;
            _timer.Interval = new TimeSpan(0, 0, 5);
            _timer.Start();

            dgPosts.Sorting += SortHandler;
        }

        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            try
            {
                // For a file that does not exist, this returns a fixed early time instead of
                // throwing, so a deleted log never enables the button.
                var lastModifiedTime = File.GetLastWriteTime(_filename);
                // The stored time moves forward, so the same write does not trigger again on later
                // ticks.
                if (lastModifiedTime > _logModifiedTime)
                {
                    btnUpdate.IsEnabled = true;
                    _logModifiedTime = lastModifiedTime;
                }
            }
            catch (Exception)
            {
                //  Eventuella fel hanteras tyst.
            }
        }

        /// <summary>
        /// Sätter CustomSort på dgPosts för kolumnerna "Beskrivning" och "Tidpunkt".
        /// </summary>
        private void SortHandler(object sender, DataGridSortingEventArgs e)
        {
            var column = e.Column;

            // This flips the current direction: Ascending becomes Descending, while None or
            // Descending becomes Ascending, so the first click sorts ascending.
            var sortDir = (column.SortDirection == ListSortDirection.Ascending)
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;

            var header = column.Header as string;
            IComparer sorter;
            if (string.CompareOrdinal(header, "Beskrivning") == 0)
            {
                sorter = new PostBeskrivningSorter(sortDir);
            }
            else if (string.CompareOrdinal(header, "Tidpunkt") == 0)
            {
                sorter = new PostTimeSorter(sortDir);
            }
            else
            {
                // Other columns keep the DataGrid's built-in sorting, because Handled stays false.
                return;
            }

            // Setting Handled stops the built-in sort, so the column arrow must be set by hand.
            e.Handled = true;
            column.SortDirection = sortDir;

            // The cast holds because UpdatePosts assigns a List, whose default view is a
            // ListCollectionView.
            var icv = (ListCollectionView)CollectionViewSource.GetDefaultView(dgPosts.ItemsSource);
            icv.CustomSort = sorter;
        }

        private void LoadLogInfo()
        {
            if (string.IsNullOrWhiteSpace(_filename))
            {
                MessageBox.Show("Programmet kan inte startas på det här sättet.\n\nVid programstart måste en sökväg till en giltig loggfil \nskickas med som en s.k. \"CommandLine\" parameter.", "Programmet kan inte startas", MessageBoxButton.OK, MessageBoxImage.Hand);
                Close();
                return;
            }

            // Each load disables the button. It is turned back on either after failed retries
            // below or by the timer when the file changes.
            btnUpdate.IsEnabled = false;
            _logInfo = null;
            string lastErrorMsg = null;

            // Only OpenFileException repeats the loop, and the attempts follow one another with no
            // pause. Every other exception shows a message and closes the window.
            for (var i = 1; i <= 5; i++)
            {
                // The message is cleared on each attempt, so a later success does not show an
                // earlier failure.
                lastErrorMsg = null;
                try
                {
                    _logInfo = LogInfoParser.ParseLogFile(_filename);
                    if (_logInfo != null)
                    {
                        break;
                    }
                }
                catch (FileNotFoundException)
                {
                    MessageBox.Show("Programmet försöker öppna en loggfil som inte existerar.\n\nAntingen saknas filen eller så är sökvägen felaktig.", "Kan inte öppna loggfilen", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Close();
                    return;
                }
                catch (LogInfoParser.OpenFileException ex)
                {
                    lastErrorMsg = ex.Message;
                }
                catch (LogInfoParser.ParseException ex)
                {
                    MessageBox.Show(ex.Message, "Kan inte tyda loggfilen", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Close();
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Programmet har stött på ett undantagsfel.\n\nBeskrivning:\n" + ex.Message, "Kan inte läsa loggfilen", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Close();
                    return;
                }
            }

            // After five failed opens, _logInfo stays null, the grid empties and the button is
            // enabled so the user can try again.
            if (lastErrorMsg != null)
            {
                MessageBox.Show(lastErrorMsg, "Loggfilen kunde inte läsas in.", MessageBoxButton.OK, MessageBoxImage.Warning);
                btnUpdate.IsEnabled = true;
            }

            var title = "OBVATOR Logg";
            if (_logInfo != null && _logInfo.Company != null && !string.IsNullOrWhiteSpace(_logInfo.Company))
            {
                title += " : " + _logInfo.Company;
            }
            Title = title;

            // The no-runs hint shows both when loading failed and when the log has no SyncStart.
            tbNoSyncRuns.Visibility = (_logInfo != null && _logInfo.Count != 0) ? Visibility.Hidden : Visibility.Visible;
            dgSyncRuns.ItemsSource = _logInfo;

            //  Ordna dg för att visa senaste synkningen överst.
            if (dgSyncRuns.ItemsSource != null)
            {
                var icv = CollectionViewSource.GetDefaultView(dgSyncRuns.ItemsSource);
                icv.SortDescriptions.Clear();
                // The sort uses the formatted start time. Its fixed-width, year-first format
                // orders the same as text as it does by time.
                icv.SortDescriptions.Add(new SortDescription("StartTimeStr", ListSortDirection.Descending));
                icv.Refresh();

                // This only puts a descending arrow on the third displayed column; the order
                // itself comes from the SortDescription above.
                var column = dgSyncRuns.ColumnFromDisplayIndex(2);
                column.SortDirection = ListSortDirection.Descending;
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            LoadLogInfo();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_filename) && File.Exists(_filename))
            {
                var result = MessageBox.Show("Detta kommer ta bort allt innehåll i din loggfil.\nÅtgärden går inte att ångra.\n\n Vill du verkligen göra detta?", "Töm logg?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    // An emptied file still parses, as an empty Root, so the reload shows the
                    // no-runs hint. The write also updates the file's write time, so the next tick
                    // can enable the update button again.
                    File.WriteAllText(_filename, string.Empty);
                    LoadLogInfo();
                }
            }
        }
        
        private void btnOpenDir_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // The /select switch opens Explorer with the file highlighted; forward slashes are
                // turned into backslashes for it.
                if (File.Exists(_filename))
                {
                    //  Om filen finns så ska den markeras i sin mapp.
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + _filename.Replace('/', '\\') + "\"");

                }
                else
                {
                    // When the file is missing, its folder is opened instead. Directory is null
                    // for a root path. A null path throws here, and the catch below swallows it.
                    var fileInfo = new FileInfo(_filename);
                    if (fileInfo.Directory == null)
                    {
                        return;
                    }

                    var dirPath = fileInfo.Directory.FullName;

                    if (Directory.Exists(dirPath))
                    {
                        System.Diagnostics.Process.Start(dirPath);
                    }
                    else
                    {
                        MessageBox.Show("Mappen kan inte öppnas eftersom den inte existerar längre.", "Mappen finns inte", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception)
            {
                //  Eventuella fel hanteras tyst.
            }
        }
            
        private void dgSyncRuns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdatePosts();
        }

        /// <summary>
        /// Called when the selected run changes and when a filter box changes. Both hints are
        /// hidden first, and then at most one of them is shown.
        /// </summary>
        private void UpdatePosts()
        {
            tbNoPostsSyncRun.Visibility = Visibility.Hidden;
            tbNoPostsFilter.Visibility = Visibility.Hidden;
            if (dgSyncRuns.SelectedItem == null)
            {
                dgPosts.ItemsSource = null;
                tbNoPostsSyncRun.Visibility = Visibility.Visible;
                return;
            }

            var syncRun = dgSyncRuns.SelectedItem as SyncRun;

            if (syncRun==null)
            {
                dgPosts.ItemsSource = null;
                return;
            }

            var queryableData = syncRun.Posts.AsQueryable();
            queryableData = FilterLogPosts(LogPost.Type.Info, chkInfo, queryableData);
            queryableData = FilterLogPosts(LogPost.Type.Error, chkErrors, queryableData);
            queryableData = FilterLogPosts(LogPost.Type.Warning, chkWarnings, queryableData);
            queryableData = FilterLogPosts(LogPost.Type.Debug, chkDebug, queryableData);

            // The filter hint also appears when the run itself has no posts, not only when the
            // filters remove every post.
            if (queryableData.Count() != 0)
            {
                // ToList gives the grid a List, the type SortHandler's cast depends on.
                dgPosts.ItemsSource = queryableData.ToList();
            }
            else
            {
                tbNoPostsFilter.Visibility = Visibility.Visible;
                dgPosts.ItemsSource = null;
            }

        }

        private IQueryable<LogPost> FilterLogPosts(LogPost.Type type, CheckBox checkBox, IQueryable<LogPost> logPosts)
        {
            // Only a checked box keeps its type. An unchecked box, or an indeterminate one where
            // IsChecked is null, removes every post of that type.
            return (checkBox.IsChecked.HasValue && checkBox.IsChecked.Value)
                       ? logPosts
                       : logPosts.Where(p => p.PostType != type);
        }

        private void dgPosts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var logPost = dgPosts.SelectedItem as LogPost;
            UpdatePostDetails(logPost);
        }

        private void UpdatePostDetails(LogPost logPost)
        {
            // Null arrives when the selection is cleared, including when UpdatePosts resets
            // ItemsSource.
            if (logPost == null)
            {
                //  Rensa info.
                tbPostType.Text = "";
                tbPostTime.Text = "";
                tbPostDesc.Text = "";
                return;
            }

            tbPostType.Text = logPost.PostTypeStr;
            tbPostTime.Text = logPost.TimeStr;
            tbPostDesc.Text = logPost.Text;
        }

        private void Filterbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            UpdatePosts();
        }
    }
}
