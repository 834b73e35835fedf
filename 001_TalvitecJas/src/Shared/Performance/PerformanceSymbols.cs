/*
 * Shared Symbol keys for performance subjects; PerformanceService files FPS samples under Fps.
 */
namespace Talvitec.Jas.Shared.Performance
{
    public static class PerformanceSymbols
    {
        public static readonly Symbol Fps = Symbol.ValueOf("fps");
        public static readonly Symbol ServerRateSubject = Symbol.ValueOf("srv_rate");
        public static readonly Symbol ServerRateFactorSubject = Symbol.ValueOf("srv_frate");
    }
}
