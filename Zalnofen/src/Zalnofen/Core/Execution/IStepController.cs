using Zalnofen.Core.Configuration;

namespace Zalnofen.Core.Execution
{
    /// <summary>
    /// One step of the wizard; ScheduleRunner loads one per Schedule step by the step's name plus
    /// "Controller".
    /// </summary>
    public interface IStepController
    {
        object View { get; }
        string Caption { get; }
        void Initialize(Suite suite, Options options);
        bool EnterStep(bool fromPrev);
        bool LeaveStep(bool toNext);
        string GetEmailAddress();
        string GetTicketID();
        bool GetNewCheckBoxStatus();
    }
}
