using log4net.Appender;
using log4net.Core;

namespace OBVATOR.GUI
{
    /// <summary>
    /// Hands every message logged under the logger it is attached to, and its children, to the
    /// main window's status label.
    /// </summary>
    public class ProgressAppender : AppenderSkeleton
    {
        private readonly MainDialog _mainDialog;

        public ProgressAppender(MainDialog mainDialog)
        {
            _mainDialog = mainDialog;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            _mainDialog.UpdateProgress(loggingEvent.RenderedMessage);
        }
    }
}
