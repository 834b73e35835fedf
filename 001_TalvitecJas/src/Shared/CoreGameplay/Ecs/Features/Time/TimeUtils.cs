namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    public static class TimeUtils
    {
        /// <summary>
        /// Вычисляет количество тиков и остаток времени.
        /// </summary>
        public static int CalcTicks(float tickResidue, float tickTime, float elapsedTime, out float newTickResidue)
        {
            // Example with residue 1, tick time 2, elapsed 7: six seconds remain after the
            // residue, giving 3 whole ticks plus one, residue 2.
            if (tickResidue > elapsedTime)
            {
                newTickResidue = tickResidue - elapsedTime;
                return 0;
            }

            elapsedTime -= tickResidue;
            if (elapsedTime < tickTime)
            {
                newTickResidue = tickTime - elapsedTime;
                return 1;
            }

            var tickCount = (int)(elapsedTime / tickTime);
            newTickResidue = tickTime - (elapsedTime - tickCount * tickTime);
            return 1 + tickCount;
        }
    }
}
