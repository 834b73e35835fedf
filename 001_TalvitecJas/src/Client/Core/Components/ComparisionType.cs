/*
 * Lists the six comparison relations a check can select, from Equal to LessOrEqual.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public enum ComparisionType
    {
        Equal,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual
    }
}
