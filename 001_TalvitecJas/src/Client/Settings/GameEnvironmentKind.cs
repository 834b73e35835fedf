/*
 * Game environments, each with an explicit numeric value. The values are not sequential and not in
 * declaration order: StageSound is 11 and Local is 2. Reordering members therefore keeps their
 * numbers, but editing a value changes it.
 */
namespace Talvitec.Jas.Client.Settings
{
	public enum GameEnvironmentKind
	{
		Stage01 = 0,
		Stage02 = 1,
		Stage03 = 9,
		Stage04 = 10,
		Stage05 = 13,
		Stage06 = 14,
		Stage07 = 15,
		Stage08 = 16,
		Stage21 = 21,
		Stage22 = 22,
		Stage23 = 23,
		Stage24 = 24,
		Stage25 = 25,
		Stage26 = 26,
		Stage27 = 27,
		Stage28 = 28,
		Stage29 = 29,
		Stage31 = 31,
		Stage32 = 32,
		Stage33 = 33,
		Stage34 = 34,
		Stage35 = 35,
		Stage36 = 36,
		Stage37 = 37,
		Stage38 = 38,
		Stage39 = 39,
		StageSound = 11,
		Investors = 12,
		Local = 2,
		LocalDebugWindow = 3,
		Simulation = 4,
		Influencers = 6,
		Stable = 99,
		Release = 100,
	}
}
