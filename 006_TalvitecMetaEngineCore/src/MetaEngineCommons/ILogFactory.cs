/*
 * Creates a log named after a type or after a given string.
 */
using System;

namespace Talvitec.Meta.Engine.Commons
{
    public interface ILogFactory
    {
        ILog Create(Type type);
        ILog Create(string name);
    }
}
