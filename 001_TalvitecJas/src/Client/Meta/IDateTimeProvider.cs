/*
 * Supplies the current DateTime through Now.
 */
using System;

namespace Talvitec.Jas.Client.Meta
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
    }
}
