/*
 * Carries the settings for a cheat command that sets up a player account: currency and experience
 * grants, a token grant, tutorial and popup flags, an optional battle count, and a list of drop
 * teams. The teams are built from nested plain classes. FillWithExampleValues fills a sample
 * payload so the expected shape of the command can be shown. The class itself only holds data and
 * has no logic that applies these values.
 */
namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    using Talvitec.Meta.Engine.Core.Engine.Flow;

    /// <summary>
    /// Implementing ICommandWithExample is what requires FillWithExampleValues; every property is a
    /// public get/set so the payload can be populated member by member.
    /// </summary>
    public class SetupPlayerCommand : ICommandWithExample
    {
        /// <summary>
        /// Grants are plain ints, so a single grant is capped at int.MaxValue, about 2.1 billion;
        /// the example's 100,000,000 soft is well inside that.
        /// </summary>
        public int GrantSoft { get; set; }
        public int GrantHard { get; set; }
        /// <summary>
        /// There is one experience grant per faction, matching the three factions used by the
        /// example drop teams.
        /// </summary>
        public int GrantBastionExp { get; set; }
        public int GrantHermitExp { get; set; }
        public int GrantEmpyrealExp { get; set; }
        /// <summary>
        /// A single amount that applies to every token.
        /// </summary>
        public int GrantAllTokensInAmountOf { get; set; }
        /// <summary>
        /// A bool flag that is false when not set, like SuppressLevelUpPopups.
        /// </summary>
        public bool FinishMetaTutor { get; set; }
        public bool SuppressLevelUpPopups { get; set; }
        /// <summary>
        /// Being nullable lets the payload tell "leave unchanged" (null) apart from an explicit
        /// zero.
        /// </summary>
        public int? SetBattlesCountTo { get; set; }
        /// <summary>
        /// An array of teams; it is null unless set, as FillWithExampleValues does.
        /// </summary>
        public DropTeam[] DropTeams { get; set; }

        /// <summary>
        /// Overwrites only the grants, FinishMetaTutor and DropTeams. SuppressLevelUpPopups and
        /// SetBattlesCountTo keep whatever values they already hold.
        /// </summary>
        public void FillWithExampleValues()
        {
            // Hard currency is granted at a tenth of the soft amount in this sample.
            GrantSoft = 100000000;
            GrantHard = 10000000;
            GrantBastionExp = 10000;
            GrantHermitExp = 10000;
            GrantEmpyrealExp = 10000;
            GrantAllTokensInAmountOf = 10000;
            // Set explicitly to false, so the sample leaves the tutorial state as it is.
            FinishMetaTutor = false;

            // The sample has three teams, one per faction, each with five characters. Every
            // character is level 10 with perks {1, 1, 2}, and each carries between two and four
            // weapons.
            DropTeams = new[]
            {
                new DropTeam
                {
                    // The faction is stored as the Name string of the model's Faction values, so
                    // it matches those names exactly rather than being free text.
                    Faction = Faction.Bastion.Name,
                    Characters = new[]
                    {
                        new Character
                        {
                            // Inside this class, Character and Weapon resolve to the nested DTO
                            // types below, not the model classes of the same names. The same
                            // character id may appear more than once in a team, as the first two
                            // entries show.
                            Id = "Spitfire",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Bastion_Chaingun", Level = 10 },
                                new Weapon { Id = "Bastion_Chaingun", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Spitfire",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Bastion_FlakCannon", Level = 10 },
                                new Weapon { Id = "Bastion_FlakCannon", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Scout",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 },
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 },
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "TurretGuy",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Bastion_HeavyChaingun", Level = 10 },
                                new Weapon { Id = "Bastion_HeavyChaingun", Level = 10 },
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Hoplite",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 },
                                new Weapon { Id = "Bastion_HomingStation", Level = 10 },
                                new Weapon { Id = "Bastion_HeavyChaingun", Level = 10 }
                            }
                        }
                    }
                },
                new DropTeam
                {
                    Faction = Faction.Hermit.Name,
                    Characters = new[]
                    {
                        new Character
                        {
                            // The Hermit team repeats the same character id twice with identical
                            // loadouts, so entries need not be unique.
                            Id = "Leaper",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Hermits_ARMG", Level = 10 },
                                new Weapon { Id = "Hermits_ARMG", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Leaper",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Hermits_ARMG", Level = 10 },
                                new Weapon { Id = "Hermits_ARMG", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Spitter",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Hermits_RocketBurst", Level = 10 },
                                new Weapon { Id = "Hermits_RocketBurst", Level = 10 },
                                new Weapon { Id = "Hermits_ARMG", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Swarm",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Hermits_RocketBurst", Level = 10 },
                                new Weapon { Id = "Hermits_RocketBurst", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Hank",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Hermits_ARMG", Level = 10 },
                                new Weapon { Id = "Hermits_ARMG", Level = 10 },
                                new Weapon { Id = "Hermits_ARMG", Level = 10 }
                            }
                        }
                    }
                },
                new DropTeam
                {
                    Faction = Faction.Empyreal.Name,
                    Characters = new[]
                    {
                        new Character
                        {
                            // The Empyreal team includes the one four-weapon loadout, the largest
                            // weapon count in the sample.
                            Id = "Jumper",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 },
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Jumper",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 },
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "WallSpawner",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 },
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Brawler",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 },
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 },
                                new Weapon { Id = "Empyreals_AutoCannon", Level = 10 }
                            }
                        },
                        new Character
                        {
                            Id = "Invisibler",
                            Level = 10,
                            Perks = new[] { 1, 1, 2 },
                            Weapons = new []
                            {
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 },
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 },
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 },
                                new Weapon { Id = "Empyreals_UnlimitedGun", Level = 10 }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// A team is only a faction name string plus an ordered character array; nothing here
        /// checks that the characters belong to that faction.
        /// </summary>
        public class DropTeam
        {
            /// <summary>
            /// Holds a faction name as text, filled in the sample from Faction.*.Name.
            /// </summary>
            public string Faction { get; set; }
            public Character[] Characters { get; set; }
        }

        /// <summary>
        /// This nested type shadows the model Character inside SetupPlayerCommand, and it
        /// identifies characters by a string id and a target level.
        /// </summary>
        public class Character
        {
            public string Id { get; set; }
            public int Level { get; set; }
            /// <summary>
            /// The sample's entries are small integers that may repeat.
            /// </summary>
            public int[] Perks { get; set; }
            public Weapon[] Weapons { get; set; }
        }

        /// <summary>
        /// A weapon entry is just a string id and a level, and the same id may be listed several
        /// times for one character.
        /// </summary>
        public class Weapon
        {
            public string Id { get; set; }
            public int Level { get; set; }
        }
    }
}
