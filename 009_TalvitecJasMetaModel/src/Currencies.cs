/*
 * Defines the two fixed currencies, soft and hard, and exposes both together through All.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model {
    public static class Currencies {
        public static readonly Currency Soft = Currency.ValueOf("soft");
        public static readonly Currency Hard = Currency.ValueOf("hard");
        public static readonly IReadOnlyCollection<Currency> All = new[] { Soft, Hard };
    }
}
