/*
 * Serializable data holders for a method body: its code bytes, the locals flag, the maximum stack
 * size, a table of local variables keyed by int, and token tables that map int keys to field
 * handles, methods, type handles and literal strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Galrovel.Common.DynamicExpression
{
    [Serializable]
    public class DynamicMethodState
    {
        public byte[] CodeBytes;
        public bool InitLocals;
        public int MaxStackSize;
        public IDictionary<int, LocalVariable> LocalVariables;
        public TokenOffset TokenOffset;
    }

    [Serializable]
    public class LocalVariable
    {
        public bool IsPinned;
        /// <summary>
        /// Stored as a RuntimeTypeHandle, not a Type.
        /// </summary>
        public RuntimeTypeHandle LocalType;

        public LocalVariable(bool isPinned, RuntimeTypeHandle localType)
        {
            IsPinned = isPinned;
            LocalType = localType;
        }
    }

    [Serializable]
    public class TokenOffset
    {
        public IDictionary<int, RuntimeFieldHandle> Fields;
        public IDictionary<int, MethodBase> Methods;
        public IDictionary<int, RuntimeTypeHandle> Types;
        public IDictionary<int, string> LiteralStrings;
    }
}
