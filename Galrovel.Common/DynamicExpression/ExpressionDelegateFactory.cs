using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Galrovel.Common.DynamicExpression
{
    /// <summary>
    /// Compiles an expression into a method state and builds a delegate from a method state: the
    /// compiled method's IL is emitted again into a DynamicMethod, with each token replaced by the
    /// member, type or string it stood for.
    /// </summary>
    public class ExpressionDelegateFactory : IExpressionDelegateFactory
    {
        private readonly ExpressionLanguage _language;

        public ExpressionDelegateFactory(ExpressionLanguage language)
        {
            _language = language;
        }

        /// <summary>
        /// Compiles the expression on every call. Keep the method state to avoid compiling again.
        /// </summary>
        public ExecuteExpression<R, P> CreateExpressionDelegate<R, P>(string expression, string parameterName, string[] extraUsings, string[] extraReferences)
        {
            return CreateExpressionDelegate<R, P>(CreateExpressionMethodState<R, P>(expression, parameterName, extraUsings, extraReferences));
        }

        public DynamicMethodState CreateExpressionMethodState<R, P>(string expression, string parameterName, string[] extraUsings, string[] extraReferences)
        {
            return CreateCompiler().CompileExpression(expression, typeof(R), typeof(P), parameterName, extraUsings, extraReferences);
        }

        private IExpressionCompiler CreateCompiler()
        {
            // Other languages fail here, before any compilation.
            if (_language != ExpressionLanguage.CSharp)
                throw new NotSupportedException("Only C# expressions are supported, not " + _language + ".");
            return new CSharpExpressionCompiler();
        }

        /// <summary>
        /// The compiled method is an instance method whose only argument is the parameter
        /// (argument 1); the dynamic method is static, so the parameter becomes argument 0.
        /// </summary>
        public ExecuteExpression<R, P> CreateExpressionDelegate<R, P>(DynamicMethodState methodState)
        {
            // The name is unique per call. Passing true skips JIT visibility checks, so the copied
            // IL may reach non-public members.
            var method = new DynamicMethod("Expression_" + Guid.NewGuid().ToString("N"), typeof(R), new[] { typeof(P) }, typeof(ExpressionDelegateFactory).Module, true);
            method.InitLocals = methodState.InitLocals;
            var il = method.GetILGenerator();
            // Locals are declared in key order so their indices match the ldloc/stloc operands
            // copied below.
            foreach (var local in methodState.LocalVariables.OrderBy(l => l.Key))
                il.DeclareLocal(Type.GetTypeFromHandle(local.Value.LocalType), local.Value.IsPinned);

            var code = methodState.CodeBytes;
            var instructions = IlReader.Read(code).ToList();
            var labels = new Dictionary<int, Label>();
            // Creates at most one label per offset, so every branch to the same offset shares it.
            Func<int, Label> labelAt = offset =>
            {
                Label label;
                if (!labels.TryGetValue(offset, out label))
                    labels[offset] = label = il.DefineLabel();
                return label;
            };
            // Labels for every branch target, defined before emitting so forward branches resolve.
            var targets = instructions.ToDictionary(i => i.Offset, i => BranchTargets(code, i).Select(labelAt).ToArray());
            var tokens = methodState.TokenOffset;

            foreach (var i in instructions)
            {
                Label label;
                // The label must be marked before the instruction at its offset is emitted.
                if (labels.TryGetValue(i.Offset, out label))
                    il.MarkLabel(label);
                var op = i.OpCode;
                switch (op.OperandType)
                {
                    case OperandType.InlineNone:
                        // ldarg.0 was the compiled class's this, which has no counterpart in a
                        // static method.
                        if (op == OpCodes.Ldarg_0)
                            throw new NotSupportedException("The expression may not use the compiled class itself.");
                        il.Emit(op == OpCodes.Ldarg_1 ? OpCodes.Ldarg_0 : op);
                        break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.InlineBrTarget:
                    case OperandType.InlineSwitch:
                        if (op.OperandType == OperandType.InlineSwitch)
                            il.Emit(op, targets[i.Offset]);
                        else
                            il.Emit(op, targets[i.Offset][0]);
                        break;
                    case OperandType.ShortInlineI:
                        il.Emit(op, (sbyte)i.Operand);
                        break;
                    case OperandType.ShortInlineVar:
                        // Argument indexes shift down by one, so ldarg.s 1 becomes ldarg.s 0.
                        // Local indexes stay unchanged.
                        il.Emit(op, (byte)(IsArgument(op) ? i.Operand - 1 : i.Operand));
                        break;
                    case OperandType.InlineVar:
                        il.Emit(op, (short)(IsArgument(op) ? i.Operand - 1 : i.Operand));
                        break;
                    case OperandType.InlineI:
                        il.Emit(op, i.Operand);
                        break;
                    case OperandType.InlineI8:
                        // Wide and floating-point operands are read straight from the code bytes
                        // at the operand's offset.
                        il.Emit(op, BitConverter.ToInt64(code, i.OperandOffset));
                        break;
                    case OperandType.ShortInlineR:
                        il.Emit(op, BitConverter.ToSingle(code, i.OperandOffset));
                        break;
                    case OperandType.InlineR:
                        il.Emit(op, BitConverter.ToDouble(code, i.OperandOffset));
                        break;
                    case OperandType.InlineString:
                        // Token tables are keyed by the operand's byte offset in the code, not by
                        // the token value.
                        il.Emit(op, tokens.LiteralStrings[i.OperandOffset]);
                        break;
                    case OperandType.InlineField:
                        il.Emit(op, FieldInfo.GetFieldFromHandle(tokens.Fields[i.OperandOffset]));
                        break;
                    case OperandType.InlineType:
                        il.Emit(op, Type.GetTypeFromHandle(tokens.Types[i.OperandOffset]));
                        break;
                    case OperandType.InlineMethod:
                        EmitMethod(il, op, tokens.Methods[i.OperandOffset]);
                        break;
                    case OperandType.InlineTok:
                        // ldtoken may name a type, field or method. These are tried in that order,
                        // with methods as the last case.
                        if (tokens.Types.ContainsKey(i.OperandOffset))
                            il.Emit(op, Type.GetTypeFromHandle(tokens.Types[i.OperandOffset]));
                        else if (tokens.Fields.ContainsKey(i.OperandOffset))
                            il.Emit(op, FieldInfo.GetFieldFromHandle(tokens.Fields[i.OperandOffset]));
                        else
                            EmitMethod(il, op, tokens.Methods[i.OperandOffset]);
                        break;
                    default:
                        // Any other operand type, such as InlineSig, stops the build.
                        throw new NotSupportedException("IL operand type " + op.OperandType + " is not supported.");
                }
            }
            return (ExecuteExpression<R, P>)method.CreateDelegate(typeof(ExecuteExpression<R, P>));
        }

        private static bool IsArgument(OpCode op)
        {
            return op == OpCodes.Ldarg_S || op == OpCodes.Ldarga_S || op == OpCodes.Starg_S ||
                   op == OpCodes.Ldarg || op == OpCodes.Ldarga || op == OpCodes.Starg;
        }

        /// <summary>
        /// ILGenerator.Emit has separate overloads for constructors and methods. newobj needs the
        /// ConstructorInfo.
        /// </summary>
        private static void EmitMethod(ILGenerator il, OpCode op, MethodBase method)
        {
            var ctor = method as ConstructorInfo;
            if (ctor != null)
                il.Emit(op, ctor);
            else
                il.Emit(op, (MethodInfo)method);
        }

        /// <summary>
        /// Branch displacements count from the end of the instruction.
        /// </summary>
        private static IEnumerable<int> BranchTargets(byte[] code, IlReader.Instruction i)
        {
            switch (i.OpCode.OperandType)
            {
                case OperandType.ShortInlineBrTarget:
                case OperandType.InlineBrTarget:
                    return new[] { i.NextOffset + i.Operand };
                case OperandType.InlineSwitch:
                    // A switch operand is a 4-byte count followed by that many 4-byte
                    // displacements. With 3 targets at offset 10, the instruction ends at 27
                    // (1+4+12 bytes), so a displacement of 5 targets 32.
                    return Enumerable.Range(0, i.Operand).Select(n => i.NextOffset + BitConverter.ToInt32(code, i.OperandOffset + 4 + 4 * n));
                default:
                    return Enumerable.Empty<int>();
            }
        }
    }
}
