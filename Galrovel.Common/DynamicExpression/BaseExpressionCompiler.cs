/*
 * Captures what is needed to rebuild a compiled method's body elsewhere. It records the IL bytes,
 * the InitLocals and MaxStackSize settings, the local variables keyed by slot index, and the
 * field, method, type and string tokens that an IL reader finds in the bytes. Derived compilers
 * call GetMethodState on a method they have compiled. The class derives from MarshalByRefObject,
 * so instances can be used across application domains through a proxy.
 */
namespace Galrovel.Common.DynamicExpression
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public abstract class BaseExpressionCompiler : MarshalByRefObject
    {
        protected DynamicMethodState GetMethodState(MethodInfo dynamicMethod)
        {
            var s = new DynamicMethodState();

            MethodBody methodBody = dynamicMethod.GetMethodBody();

            s.CodeBytes = methodBody.GetILAsByteArray();
            s.InitLocals = methodBody.InitLocals;
            s.MaxStackSize = methodBody.MaxStackSize;


            // SortedList keeps the locals ordered by LocalIndex; Add throws if two locals report
            // the same index.
            IDictionary<int, LocalVariable> locals = new SortedList<int, LocalVariable>();

            foreach (LocalVariableInfo lvi in methodBody.LocalVariables)
            {
                locals.Add(lvi.LocalIndex, new LocalVariable(lvi.IsPinned, lvi.LocalType.TypeHandle));
            }

            s.LocalVariables = locals;

            var tokenOffset = new TokenOffset();

            // Tokens in IL only mean something within the module that defines the method, so the
            // reader is given that module to resolve them.
            var reader = new IlReader(s.CodeBytes, dynamicMethod.Module);

            tokenOffset.Fields = reader.Fields;
            tokenOffset.Methods = reader.Methods;
            tokenOffset.Types = reader.Types;
            tokenOffset.LiteralStrings = reader.LiteralStrings;

            s.TokenOffset = tokenOffset;

            return s;
        }
    }
}
