/*
 * Stand-in for the builder's library torneTec.Common.CCodeDom: a small C code model
 * that renders the C text of what the code generator puts into it.
 */

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using torneTec.Common.CCodeDom.CCodeMembers;

namespace torneTec.Common.CCodeDom
{
    /// <summary>
    /// A C module: a header file and a source file of the same name.
    /// </summary>
    public class CCodeModule
    {
        /// <summary>
        /// Initializes a new module; its source file includes its own header.
        /// </summary>
        /// <param name="fileName">the file name without extension</param>
        public CCodeModule(string fileName)
        {
            HeaderFile = new CCodeFile(fileName.ToUpperInvariant() + "_H");
            SourceFile = new CCodeFile(null);
            SourceFile.Includes.Add(new CCodeIncludeStatement(fileName + ".h"));
        }

        /// <summary>
        /// Gets the header file.
        /// </summary>
        public CCodeFile HeaderFile { get; private set; }

        /// <summary>
        /// Gets the source file.
        /// </summary>
        public CCodeFile SourceFile { get; private set; }
    }

    /// <summary>
    /// A C file made of includes, defines and variable definitions.
    /// </summary>
    public class CCodeFile
    {
        private readonly string includeGuard;

        /// <summary>
        /// Initializes a new file.
        /// </summary>
        /// <param name="includeGuard">the include guard macro, or null for none</param>
        public CCodeFile(string includeGuard)
        {
            this.includeGuard = includeGuard;
            Includes = new List<CCodeStatement>();
            Defines = new List<CCodeStatement>();
            VariableDefinitions = new List<CCodeStatement>();
        }

        /// <summary>
        /// Gets the include statements.
        /// </summary>
        public List<CCodeStatement> Includes { get; private set; }

        /// <summary>
        /// Gets the define statements.
        /// </summary>
        public List<CCodeStatement> Defines { get; private set; }

        /// <summary>
        /// Gets the variable definitions.
        /// </summary>
        public List<CCodeStatement> VariableDefinitions { get; private set; }

        /// <summary>
        /// Renders the C text of the file.
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            if (includeGuard != null)
            {
                text.AppendFormat("#ifndef {0}\n#define {0}\n\n", includeGuard);
            }
            foreach (var block in new[] { Includes, Defines, VariableDefinitions }.Where(block => block.Count > 0))
            {
                foreach (var line in block.Select(statement => statement.ToString()).Where(line => line.Length > 0))
                {
                    text.Append(line).Append('\n');
                }
                text.Append('\n');
            }
            if (includeGuard != null)
            {
                text.AppendFormat("#endif /* {0} */\n", includeGuard);
            }
            return text.ToString();
        }
    }
}

namespace torneTec.Common.CCodeDom.CCodeMembers
{
    /// <summary>
    /// A C statement; its C text is its string form.
    /// </summary>
    public abstract class CCodeStatement
    {
    }

    /// <summary>
    /// A C expression; its C text is its string form.
    /// </summary>
    public interface ICCodeExpression
    {
    }

    /// <summary>
    /// An include of a file.
    /// </summary>
    public class CCodeIncludeStatement : CCodeStatement
    {
        private readonly string file;

        /// <summary>
        /// Initializes a new include of the given file.
        /// </summary>
        public CCodeIncludeStatement(string file)
        {
            this.file = file;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "#include \"" + file + "\"";
        }
    }

    /// <summary>
    /// A comment; renders nothing without text.
    /// </summary>
    public class CCodeCommentStatement : CCodeStatement
    {
        private readonly string text;

        /// <summary>
        /// Initializes a new comment.
        /// </summary>
        public CCodeCommentStatement(string text)
        {
            this.text = text;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return text == null ? string.Empty : "/* " + text + " */";
        }
    }

    /// <summary>
    /// A preprocessor define; a value over several lines is continued with backslashes.
    /// </summary>
    public class CCodeDefineStatement : CCodeStatement
    {
        private readonly string name;
        private readonly ICCodeExpression value;
        private readonly string comment;

        /// <summary>
        /// Initializes a new define.
        /// </summary>
        public CCodeDefineStatement(string name, ICCodeExpression value, string comment = null)
        {
            this.name = name;
            this.value = value;
            this.comment = comment;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var define = "#define " + name + " " + value.ToString().Replace("\n", " \\\n");
            return comment == null ? define : new CCodeCommentStatement(comment) + "\n" + define;
        }
    }

    /// <summary>
    /// A group of defines under one comment.
    /// </summary>
    public class CCodeMultiDefineStatement : CCodeStatement
    {
        /// <summary>
        /// Initializes a new group of the given defines.
        /// </summary>
        public CCodeMultiDefineStatement(params CCodeDefineStatement[] defines)
        {
            Defines = new List<CCodeDefineStatement>(defines);
        }

        /// <summary>
        /// Gets or sets the comment above the group.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets the defines of the group.
        /// </summary>
        public List<CCodeDefineStatement> Defines { get; private set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Join("\n", new CCodeStatement[] { new CCodeCommentStatement(Comment) }.Concat(Defines)
                .Select(statement => statement.ToString()).Where(line => line.Length > 0));
        }
    }

    /// <summary>
    /// The declaration of a variable, with array sizes if it is an array.
    /// </summary>
    public class CCodeVariableDeclarationStatement : CCodeStatement
    {
        private readonly CCodeTypeReference type;
        private readonly string name;

        /// <summary>
        /// Initializes a new declaration.
        /// </summary>
        public CCodeVariableDeclarationStatement(CCodeTypeReference type, string name)
        {
            this.type = type;
            this.name = name;
            ArraySizes = new List<string>();
        }

        /// <summary>
        /// Gets the array sizes; an empty size lets the initializer tell it.
        /// </summary>
        public List<string> ArraySizes { get; private set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return type + " " + name + string.Concat(ArraySizes.Select(size => "[" + size + "]"));
        }
    }

    /// <summary>
    /// The definition of a variable, with an optional initializer.
    /// </summary>
    public class CCodeVariableDefinitionStatement : CCodeStatement
    {
        private readonly CCodeVariableDeclarationStatement declaration;

        /// <summary>
        /// Initializes a new definition of the declared variable.
        /// </summary>
        public CCodeVariableDefinitionStatement(CCodeVariableDeclarationStatement declaration)
        {
            this.declaration = declaration;
        }

        /// <summary>
        /// Gets or sets the initializer.
        /// </summary>
        public ICCodeExpression InitExpression { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return declaration + (InitExpression == null ? string.Empty : " = " + InitExpression) + ";";
        }
    }

    /// <summary>
    /// A reference to a type by name.
    /// </summary>
    public class CCodeTypeReference
    {
        private readonly string name;

        /// <summary>
        /// Initializes a new reference to the named type.
        /// </summary>
        public CCodeTypeReference(string name)
        {
            this.name = name;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// A literal or a name, optionally commented or cast to a type.
    /// </summary>
    public class CCodePrimitiveExpression : ICCodeExpression
    {
        private readonly object value;
        private readonly string comment;
        private readonly CCodeTypeReference type;

        /// <summary>
        /// Initializes a new primitive expression.
        /// </summary>
        public CCodePrimitiveExpression(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Initializes a new primitive expression followed by a comment.
        /// </summary>
        public CCodePrimitiveExpression(object value, string comment)
            : this(value)
        {
            this.comment = comment;
        }

        /// <summary>
        /// Initializes a new primitive expression cast to the given type.
        /// </summary>
        public CCodePrimitiveExpression(object value, CCodeTypeReference type)
            : this(value)
        {
            this.type = type;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type != null)
            {
                text = "((" + type + ")" + text + ")";
            }
            return comment == null ? text : text + " " + new CCodeCommentStatement(comment);
        }
    }

    /// <summary>
    /// A brace-enclosed initializer list.
    /// </summary>
    public class CCodeExpressionCollection : ICCodeExpression, IEnumerable<ICCodeExpression>
    {
        private readonly List<ICCodeExpression> items = new List<ICCodeExpression>();

        /// <summary>
        /// Gets or sets the comment after the list.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Adds a name.
        /// </summary>
        public void Add(string name)
        {
            items.Add(new CCodePrimitiveExpression(name));
        }

        /// <summary>
        /// Adds a number.
        /// </summary>
        public void Add(long number)
        {
            items.Add(new CCodePrimitiveExpression(number));
        }

        /// <summary>
        /// Adds an expression.
        /// </summary>
        public void Add(ICCodeExpression expression)
        {
            items.Add(expression);
        }

        /// <summary>
        /// Adds expressions.
        /// </summary>
        public void AddRange(IEnumerable<ICCodeExpression> expressions)
        {
            items.AddRange(expressions);
        }

        /// <inheritdoc />
        public IEnumerator<ICCodeExpression> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Renders the list on one line, or an item a line when it holds lists.
        /// </summary>
        public override string ToString()
        {
            var text = items.Any(item => item is CCodeExpressionCollection)
                ? "{\n    " + string.Join(",\n", items).Replace("\n", "\n    ") + "\n}"
                : "{ " + string.Join(", ", items) + " }";
            return Comment == null ? text : text + " " + new CCodeCommentStatement(Comment);
        }
    }

    /// <summary>
    /// A reference to a variable by name.
    /// </summary>
    public class CCodeVariableReferenceExpression : CCodePrimitiveExpression
    {
        /// <summary>
        /// Initializes a new reference to the named variable.
        /// </summary>
        public CCodeVariableReferenceExpression(string name)
            : base(name)
        {
        }
    }

    /// <summary>
    /// An array element access.
    /// </summary>
    public class CCodeArrayIndexerExpression : ICCodeExpression
    {
        private readonly ICCodeExpression array;
        private readonly int index;

        /// <summary>
        /// Initializes a new access to the element at the index.
        /// </summary>
        public CCodeArrayIndexerExpression(ICCodeExpression array, int index)
        {
            this.array = array;
            this.index = index;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return array + "[" + index.ToString(CultureInfo.InvariantCulture) + "]";
        }
    }

    /// <summary>
    /// The unary operators.
    /// </summary>
    public enum CCodeUnaryOperatorType
    {
        /// <summary>
        /// The address of an operand.
        /// </summary>
        AddressOf,
    }

    /// <summary>
    /// A unary operator applied to an operand.
    /// </summary>
    public class CCodeUnaryOperatorExpression : ICCodeExpression
    {
        private readonly CCodeUnaryOperatorType operatorType;
        private readonly ICCodeExpression operand;

        /// <summary>
        /// Initializes a new unary operation.
        /// </summary>
        public CCodeUnaryOperatorExpression(CCodeUnaryOperatorType operatorType, ICCodeExpression operand)
        {
            this.operatorType = operatorType;
            this.operand = operand;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            switch (operatorType)
            {
                case CCodeUnaryOperatorType.AddressOf:
                    return "&" + operand;
                default:
                    throw new System.NotSupportedException(operatorType.ToString());
            }
        }
    }

    /// <summary>
    /// A cast of an expression to a type.
    /// </summary>
    public class CCodeCastExpression : ICCodeExpression
    {
        private readonly CCodeTypeReference type;
        private readonly ICCodeExpression expression;

        /// <summary>
        /// Initializes a new cast.
        /// </summary>
        public CCodeCastExpression(CCodeTypeReference type, ICCodeExpression expression)
        {
            this.type = type;
            this.expression = expression;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "(" + type + ")" + expression;
        }
    }
}
