using System;

namespace Talvitec.Meta.Engine.Commons
{
    /// <summary>
    /// Starts with a factory whose logs discard everything, so the engine stays silent until the
    /// host sets its own factory. Logs created before SetFactory keep what the earlier factory gave.
    /// </summary>
    public static class LogManager
    {
        private static volatile ILogFactory _factory = new NullLogFactory();

        public static void SetFactory(ILogFactory factory)
        {
            _factory = Ensure.NotNull(factory, nameof(factory));
        }

        public static ILog Create<T>() => Create(typeof(T));

        public static ILog Create(Type type) => _factory.Create(type);

        public static ILog Create(string name) => _factory.Create(name);

        private sealed class NullLogFactory : ILogFactory, ILog
        {
            public ILog Create(Type type) => this;
            public ILog Create(string name) => this;
            public bool IsEnabled(LogLevel level) => false;
            public void Write(LogLevel level, string message) { }
            public void Write(LogLevel level, Func<string> message) { }
        }
    }
}
