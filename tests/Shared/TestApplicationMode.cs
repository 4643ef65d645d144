/*
 * A test double of the account's application mode: the mode and purchase a test gives it, in place
 * of the account service that tells the program what the user bought. Changing the mode raises
 * ModeChanged, as the account service's would.
 */
using MSAppNS.AppMode;
using OfficeSuite.MSConnect.Data;

namespace Tests.Shared
{
    internal sealed class TestApplicationMode : IApplicationMode
    {
        public static readonly ApplicationModeState Free = new(false, false, false, false, false, false);

        public static readonly ApplicationModeState Premium = new(true, false, false, false, false, false);

        public event EventHandler<ApplicationModeChangedEventArgs> ModeChanged;

        public ApplicationModeState State { get; private set; } = Free;

        public Purchase Purchase { get; init; } = Purchase.None;

        public bool IsTrialWithoutCardExpiredSubscription { get; init; }

        public bool IsPremium => State.IsPremium;

        public bool IsFree => State.IsFree;

        public bool IsUltimate => State.IsUltimate;

        public bool InTrial => State.InTrial;

        public bool IsPdfConvertSupported => State.IsPdfConvertSupported;

        public bool IsEditFormsPdfSupported => State.IsEditFormsPdfSupported;

        public bool IsNonConvertingUser() => IsFree && Purchase.ExpiredSubscriptions.Count == 0;

        public TestApplicationMode Change(ApplicationModeState state)
        {
            var old = State;
            State = state;
            ModeChanged?.Invoke(this, new ApplicationModeChangedEventArgs(old, state));
            return this;
        }
    }
}
