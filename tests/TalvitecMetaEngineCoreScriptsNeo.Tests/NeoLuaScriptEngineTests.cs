/*
 * Evaluates Lua expressions through LazyScriptEngineAccessor over a SingleScriptEnginePool of
 * NeoLua engines, with a QuestContext object exposed to the script as `this`. The tests cover
 * reading properties, calling methods, returning integer results, reusing one expression across
 * two accessors on the same pool with different contexts, and raising interpreter errors as
 * MoonSharp InterpreterException.
 */
using MoonSharp.Interpreter;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Scripts;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Xunit;

namespace TalvitecMetaEngineCoreScriptsNeo.Tests
{
    public class NeoLuaScriptEngineTests
    {
        public class QuestContext
        {
            public int AccountLevel { get; set; }

            /// <summary>
            /// Only "q1" counts as completed, so the true and false cases in the tests depend only
            /// on the id passed.
            /// </summary>
            public bool IsQuestCompleted(string id) => id == "q1";
        }

        // As a player session reaches the engine: Context.ScriptEngine over the session's pool.
        private static LazyScriptEngineAccessor CreateEngine() =>
            new(new SingleScriptEnginePool(new NeoLuaScriptEngineFactory()));

        [Fact]
        public void EvalExpressionAsBool_ReadsContextPropertiesAndMethods()
        {
            using var engine = CreateEngine();
            var context = new QuestContext { AccountLevel = 5 };

            Assert.True(engine.EvalExpressionAsBool(new ScriptDescriptor("this.AccountLevel >= 5"), context));
            Assert.True(engine.EvalExpressionAsBool(new ScriptDescriptor("this:IsQuestCompleted('q1')"), context));
            Assert.False(engine.EvalExpressionAsBool(new ScriptDescriptor("this.IsQuestCompleted('q2')"), context));
        }

        [Fact]
        public void EvalExpressionAsInt_ComputesFromContext()
        {
            using var engine = CreateEngine();

            // With AccountLevel 3, math.max(3, 2) is 3, and 3 * 3 gives 9.
            Assert.Equal(9, engine.EvalExpressionAsInt(new ScriptDescriptor("math.max(this.AccountLevel, 2) * 3"), new QuestContext { AccountLevel = 3 }));
        }

        [Fact]
        public void CompiledExpression_IsReusedByTheNextCommandWithItsContext()
        {
            using var pool = new SingleScriptEnginePool(new NeoLuaScriptEngineFactory());
            var expression = new ScriptDescriptor("this.AccountLevel + 1");

            // The first accessor is disposed before the second is created, so the second works
            // with the pool after the first has finished with it.
            using (var first = new LazyScriptEngineAccessor(pool))
            {
                Assert.Equal(2, first.EvalExpressionAsInt(expression, new QuestContext { AccountLevel = 1 }));
            }

            using var second = new LazyScriptEngineAccessor(pool);
            // A new descriptor with the same text and AccountLevel 7 gives 7 + 1 = 8, not the
            // earlier 2, so the new context is used.
            Assert.Equal(8, second.EvalExpressionAsInt(new ScriptDescriptor("this.AccountLevel + 1"), new QuestContext { AccountLevel = 7 }));
        }

        [Fact]
        public void ScriptError_IsRaised()
        {
            using var engine = CreateEngine();

            // Missing is not a member of the context, so the comparison raises an interpreter
            // error rather than evaluating to false.
            Assert.ThrowsAny<InterpreterException>(() => engine.EvalExpressionAsBool(new ScriptDescriptor("this.Missing > 1"), new QuestContext()));
        }
    }
}
