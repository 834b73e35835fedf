/*
 * Exception for a Unity YieldInstruction the coroutine manager cannot handle. It keeps the
 * instruction and builds a message from it and an optional suggested replacement type.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.CoroutineSystem.Exceptions
{
    public class UnityYieldInstructionNotSupportedException : Exception
    {
        private const string ExceptionMsg =
            "Coroutine manager doesn't support: {0}. Use analogue {1}";

        public UnityEngine.YieldInstruction Instruction { get; }

        public UnityYieldInstructionNotSupportedException(
            YieldInstruction instruction) :
            base(string.Format(ExceptionMsg,
                instruction.GetType().FullName, null))
        {
            Instruction = instruction;
        }
        
        public UnityYieldInstructionNotSupportedException(
            YieldInstruction instruction, Type analogue) :
            base(string.Format(ExceptionMsg,
                instruction.GetType().FullName, analogue.FullName))
        {
            Instruction = instruction;
        }

        public UnityYieldInstructionNotSupportedException(
            YieldInstruction instruction, Exception innerException) :
            base(string.Format(ExceptionMsg,
                    instruction, null),
                innerException)
        {
            Instruction = instruction;
        }

        public UnityYieldInstructionNotSupportedException(
            YieldInstruction instruction, Type analogue, Exception innerException) :
            base(string.Format(ExceptionMsg,
                    instruction, analogue.FullName),
                innerException)
        {
            Instruction = instruction;
        }
    }
}
