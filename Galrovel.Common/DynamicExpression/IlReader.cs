using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Galrovel.Common.DynamicExpression
{
    /// <summary>
    /// Walks a method body's IL and resolves every metadata token in it against the method's
    /// module. Each dictionary is keyed by the offset of the token in the IL.
    /// </summary>
    public class IlReader
    {
        private static readonly OpCode[] OneByteOpCodes = new OpCode[0x100];
        private static readonly OpCode[] TwoByteOpCodes = new OpCode[0x100];

        static IlReader()
        {
            foreach (var fi in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var opCode = (OpCode)fi.GetValue(null);
                var value = (ushort)opCode.Value;
                if (opCode.Size == 1)
                    OneByteOpCodes[value] = opCode;
                else
                    TwoByteOpCodes[value & 0xff] = opCode;
            }
        }

        public IlReader(byte[] code, Module module)
        {
            Fields = new Dictionary<int, RuntimeFieldHandle>();
            Methods = new Dictionary<int, MethodBase>();
            Types = new Dictionary<int, RuntimeTypeHandle>();
            LiteralStrings = new Dictionary<int, string>();

            foreach (var instruction in Read(code))
            {
                var token = instruction.Operand;
                switch (instruction.OpCode.OperandType)
                {
                    case OperandType.InlineField:
                        Fields[instruction.OperandOffset] = module.ResolveField(token).FieldHandle;
                        break;
                    case OperandType.InlineMethod:
                        Methods[instruction.OperandOffset] = module.ResolveMethod(token);
                        break;
                    case OperandType.InlineType:
                        Types[instruction.OperandOffset] = module.ResolveType(token).TypeHandle;
                        break;
                    case OperandType.InlineString:
                        LiteralStrings[instruction.OperandOffset] = module.ResolveString(token);
                        break;
                    case OperandType.InlineTok:
                        var member = module.ResolveMember(token);
                        if (member is Type)
                            Types[instruction.OperandOffset] = ((Type)member).TypeHandle;
                        else if (member is FieldInfo)
                            Fields[instruction.OperandOffset] = ((FieldInfo)member).FieldHandle;
                        else
                            Methods[instruction.OperandOffset] = (MethodBase)member;
                        break;
                    case OperandType.InlineSig:
                        throw new NotSupportedException("calli is not supported in expressions.");
                }
            }
        }

        public IDictionary<int, RuntimeFieldHandle> Fields { get; private set; }
        public IDictionary<int, MethodBase> Methods { get; private set; }
        public IDictionary<int, RuntimeTypeHandle> Types { get; private set; }
        public IDictionary<int, string> LiteralStrings { get; private set; }

        internal struct Instruction
        {
            public int Offset;
            public OpCode OpCode;
            public int OperandOffset;
            /// <summary>
            /// The 32-bit operand (token, branch displacement, switch count) or the small operand
            /// widened; InlineI8/InlineR operands are read from the code by the caller.
            /// </summary>
            public int Operand;
            public int NextOffset;
        }

        /// <summary>
        /// The instructions of the code in order.
        /// </summary>
        internal static IEnumerable<Instruction> Read(byte[] code)
        {
            var pos = 0;
            while (pos < code.Length)
            {
                var instruction = new Instruction { Offset = pos };
                var b = code[pos++];
                instruction.OpCode = b == 0xfe ? TwoByteOpCodes[code[pos++]] : OneByteOpCodes[b];
                instruction.OperandOffset = pos;
                switch (instruction.OpCode.OperandType)
                {
                    case OperandType.InlineNone:
                        break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.ShortInlineI:
                        instruction.Operand = (sbyte)code[pos];
                        pos += 1;
                        break;
                    case OperandType.ShortInlineVar:
                        instruction.Operand = code[pos];
                        pos += 1;
                        break;
                    case OperandType.InlineVar:
                        instruction.Operand = BitConverter.ToUInt16(code, pos);
                        pos += 2;
                        break;
                    case OperandType.InlineI8:
                    case OperandType.InlineR:
                        pos += 8;
                        break;
                    case OperandType.InlineSwitch:
                        instruction.Operand = BitConverter.ToInt32(code, pos);
                        pos += 4 + 4 * instruction.Operand;
                        break;
                    default:
                        instruction.Operand = BitConverter.ToInt32(code, pos);
                        pos += 4;
                        break;
                }
                instruction.NextOffset = pos;
                yield return instruction;
            }
        }
    }
}
