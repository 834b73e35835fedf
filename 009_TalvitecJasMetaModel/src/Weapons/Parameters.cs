/*
 * Holds the string keys of the weapon parameters and yields them in a fixed order: damage, power,
 * minRange, maxRange.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Weapons {
	public static class Parameters {
		public static class Weapons {
			public const string Damage = "damage";
			public const string Power = "power";
			public const string MinRage = "minRange";
			public const string MaxRage = "maxRange";

			[PublicAPI]
			public static IEnumerable<string> Parameters() {
				yield return Damage;
				yield return Power;
				yield return MinRage;
				yield return MaxRage;
			}
		}
	}
}
