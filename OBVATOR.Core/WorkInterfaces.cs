using Edison.Model;

namespace OBVATOR.Core
{
    /// <summary>
    /// Told of each step a job or work package takes, for progress display.
    /// </summary>
    public interface IStepListener
    {
        void Step(Company company, string message);
        void Step(Company company);
    }

    /// <summary>
    /// Something that reports its steps to a listener and knows how many it takes.
    /// </summary>
    public interface IStepAble
    {
        int NumberOfSteps { get; }
        void SetStepListener(IStepListener stepListener);
    }

    /// <summary>
    /// One part of a job, run with the job's result.
    /// </summary>
    public interface IWorkPackage
    {
        void Work(IJobResult result);
        void Stop();
        int NumberOfSteps { get; }
    }

    /// <summary>
    /// Outcome of a company's last run as read from its job log.
    /// </summary>
    public enum WorkStatus
    {
        NA,
        Success,
        Warning,
        Error
    }
}
