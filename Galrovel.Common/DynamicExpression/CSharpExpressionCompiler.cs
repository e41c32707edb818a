/*
 * Wraps a caller's C# expression as the return statement of a single public method, compiles it in
 * memory through CodeDom and returns the state that the base class builds for that method. The
 * runtime version picks the compiler version, and a fixed set of assemblies and namespaces is
 * merged with the caller's extras and with those of the return and parameter types. GetTypeName
 * renders both types in C# source syntax for the method signature. Fresh GUID-based names are
 * generated for the class and method on each call.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Globalization;
using Microsoft.CSharp;
using System.Reflection;
using System.Text;

namespace Galrovel.Common.DynamicExpression
{
    /// <summary>
    /// 使用 <see cref="T:System.CodeDom.Compiler.CodeDomProvider"/> 来编译动态表达式类的编译器。
    /// </summary>
    public class CSharpExpressionCompiler : BaseExpressionCompiler, IExpressionCompiler
    {
        /// <summary>
        /// 编译表达式，生成一个 <see cref="T:System.Delegate"/> 对象。
        /// </summary>
        /// <param name="expression">表达式。表达式中会在完成编译后包含对类 <paramref name="parameterType"/> 的一个参数 <paramref name="parameterName"/> 的运算。</param>
        /// <param name="returnType">表达式预期的返回值。</param>
        /// <param name="parameterType">表达式中针对的参数的类型。</param>
        /// <param name="parameterName">参数 <paramref name="parameterType"/> 在表达式中使用的名称。</param>
        /// <param name="extraUsings">用于标记需要导入的命名空间，以便在表达式中使用。</param>
        /// <param name="extraReferences">除了 mscorlib 和 Galrovel.Common 以外，还要使用的程序集引用。必须将该参数的值设置为一个包含程序集文件名（如 "System.dll" 或 "System.Data.dll"）的数组。可以是 <see langword="null"/>。</param>
        /// <returns>编译生成的指定类型的 <see cref="T:System.Delegate"/> 实例，该实例可以调用表达式中的内容。</returns>
        public DynamicMethodState CompileExpression(string expression, Type returnType, Type parameterType, string parameterName, string[] extraUsings, string[] extraReferences)
        {
            DynamicMethodState state;

            Dictionary<string, string> providerOptions = new Dictionary<string, string>();
            // ImageRuntimeVersion has the form "v4.0.30319", so characters 1 to 3 give "4.0",
            // which becomes the CompilerVersion "v4.0". A host without an entry assembly (a test
            // runner) takes this library's runtime version.
            string currentRuntimeVersion = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).ImageRuntimeVersion.Substring(1, 3);
            // Parsing with the invariant culture keeps "4.0" readable where the current culture
            // uses a comma as its decimal separator. A version such as "2.0" falls below 3.5 and
            // is raised to "3.5".
            if (float.Parse(currentRuntimeVersion, CultureInfo.InvariantCulture) < 3.5f) { currentRuntimeVersion = "3.5"; } //当前实现中，如果低于 3.5 似乎会出现问题。保险起见，还是统一使用支持编译器语言规范的 3.5。
            providerOptions.Add("CompilerVersion", "v" + currentRuntimeVersion);
            CodeDomProvider provider = new CSharpCodeProvider(providerOptions);

            CompilerParameters parameter = new CompilerParameters();
            parameter.ReferencedAssemblies.Add("System.dll");
            parameter.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            // Referencing this library's own assembly lets the generated code resolve the
            // Galrovel.Common namespace imported below.
            parameter.ReferencedAssemblies.Add(typeof(CSharpExpressionCompiler).Assembly.Location);
            parameter.ReferencedAssemblies.Add("System.Data.dll");
            parameter.ReferencedAssemblies.Add("System.Core.dll");
            parameter.ReferencedAssemblies.Add("System.Xml.dll");
            // The assemblies that define the return and parameter types are referenced so that the
            // generated method signature compiles.
            parameter.ReferencedAssemblies.Add(returnType.Assembly.Location);
            parameter.ReferencedAssemblies.Add(parameterType.Assembly.Location);
            if (extraReferences != null)
                parameter.ReferencedAssemblies.AddRange(extraReferences);
            // With the assembly generated in memory, results.CompiledAssembly can be read directly
            // afterwards.
            parameter.GenerateInMemory = true;
            parameter.TreatWarningsAsErrors = false;
            parameter.IncludeDebugInformation = false;
            parameter.CompilerOptions = "/optimize"; //优化选项
            string NamespaceName = "DynamicExpression";

            // Placeholders are {0} class, {1} return type, {2} method, {3} parameter type, {4}
            // parameter name, {5} expression, {6} namespace and {7} using lines. Doubled braces
            // come out as literal braces. Because the expression follows "return", it must be a
            // single expression rather than statements.
            string Source = @"
{7}
namespace {6}
{{
    public class {0}
    {{
        public {1} {2}({3} {4})
        {{
            return {5};
        }}
    }}
}}
";

            // The "N" format gives 32 hex digits without hyphens, so the prefixed name is a valid
            // identifier that is distinct on every call.
            string ClassName = "Class_" + Guid.NewGuid().ToString("N");
            string MethodName = "Method_" + Guid.NewGuid().ToString("N");
            string ReturnTypeName = GetTypeName(returnType);
            string ParameterTypeName = GetTypeName(parameterType);

            List<string> usingList = new List<string>();
            usingList.Add("System");
            usingList.Add("System.Linq");
            usingList.Add("Galrovel.Common");
            if (extraUsings != null) usingList.AddRange(extraUsings);

            // Namespace is null for types in the global namespace, which need no using directive.
            // The Contains check keeps a namespace from being imported twice.
            if (returnType.Namespace != null && !usingList.Contains(returnType.Namespace))
                usingList.Add(returnType.Namespace);
            if (parameterType.Namespace != null && !usingList.Contains(parameterType.Namespace))
                usingList.Add(parameterType.Namespace);

            StringBuilder usingString = new StringBuilder();
            foreach (string u in usingList)
            {
                usingString.AppendFormat("using {0};\n", u);
            }

            string _code = string.Format(Source, ClassName, ReturnTypeName,
                MethodName, ParameterTypeName, parameterName, expression,NamespaceName, usingString);
            CompilerResults results = provider.CompileAssemblyFromSource(parameter, _code);
            if (results.Errors.Count > 0)
            {
                throw new CompileException(results.Errors, _code);
            }

            // The class is looked up by its namespace-qualified name, and the public method is
            // then found by its generated name.
            Type type = results.CompiledAssembly.GetType(NamespaceName + "." + ClassName);
            MethodInfo _method = type.GetMethod(MethodName);
            state = GetMethodState(_method);
            return state;
        }

        /// <summary>
        /// Non-generic types keep their reflection FullName, such as "System.Int32". A nullable
        /// type becomes its underlying type's name plus "?", so int? gives "System.Int32?". Generic
        /// arguments are rendered recursively, so Dictionary&lt;string, List&lt;int&gt;&gt; gives
        /// "System.Collections.Generic.Dictionary&lt;System.String,System.Collections.Generic.List&lt;System.Int32&gt;&gt;".
        /// </summary>
        private string GetTypeName(Type type)
        {
            string name = type.FullName;
            if (type.IsGenericType)
            {
                Type g = type.GetGenericTypeDefinition();
                if (g == typeof(Nullable<>))
                {
                    Type tn = Nullable.GetUnderlyingType(type);
                    name = GetTypeName(tn) + "?";
                }
                else
                {
                    Type[] gType = type.GetGenericArguments();
                    // Cutting at the backtick removes an arity suffix such as "`1", so
                    // System.Collections.Generic.List`1 with argument String becomes
                    // "System.Collections.Generic.List<System.String>".
                    name = g.FullName.Substring(0, g.FullName.IndexOf('`')) + "<";
                    for (int i = 0; i < gType.Length; i++)
                    {
                        // A comma is placed before every argument except the first, which
                        // separates the arguments inside the angle brackets.
                        if (i > 0)
                            name += ",";
                        name += GetTypeName(gType[i]);
                    }
                    name += ">";
                }
            }
            return name;
        }
    }
}
