/*
 * Turns a formula string into a tree of Expression nodes and evaluates that tree against named
 * values. Parse drives a recursive-descent Parser whose methods call one another from lowest to
 * highest precedence, ParseSum down to ParsePrimary, and each method builds a Number, Parameter,
 * Negate or Binary node. Only the Parser holds a moving position, and it is dropped once Parse
 * returns. GetValue walks the finished tree, with each node computing its value from its children
 * and the given parameters, so one parsed tree can be evaluated many times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PelteLix.UnityCore.Utils.ExpressionParsing
{
    /// <summary>
    /// A parsed arithmetic formula: numbers, named parameters, + - * / ^ (power, right-associative),
    /// parentheses and unary minus/plus. Parse once, then evaluate with GetValue as often as needed.
    /// Parse throws FormatException on a malformed formula; GetValue throws ArgumentException when
    /// a parameter of the formula is not given.
    /// </summary>
    public abstract class Expression
    {
        public static Expression Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // A fresh Parser per call starts at position 0, so no position carries over between
            // formulas.
            var parser = new Parser(text);
            var expression = parser.ParseSum();
            parser.SkipSpaces();
            // ParseSum stops at the first text it cannot use, and this check turns any leftovers
            // into an error. For example, "2x" parses 2 and then fails on 'x', and "1)" fails on
            // ')'.
            if (!parser.AtEnd)
            {
                throw parser.Error("unexpected '" + parser.Current + "'");
            }

            return expression;
        }

        public double GetValue(params ParameterInfo[] parameters)
        {
            // An explicit null array is treated as no parameters, so a formula with a parameter
            // reports its missing name instead of failing in the foreach.
            return Evaluate(parameters ?? new ParameterInfo[0]);
        }

        protected abstract double Evaluate(ParameterInfo[] parameters);

        private sealed class Number : Expression
        {
            private readonly double _value;

            public Number(double value)
            {
                _value = value;
            }

            protected override double Evaluate(ParameterInfo[] parameters)
            {
                return _value;
            }
        }

        private sealed class Parameter : Expression
        {
            private readonly string _name;

            public Parameter(string name)
            {
                _name = name;
            }

            protected override double Evaluate(ParameterInfo[] parameters)
            {
                // Linear search in which the first entry whose Name equals this parameter's name
                // wins, so later duplicates are ignored.
                foreach (var parameter in parameters)
                {
                    if (parameter.Name == _name)
                    {
                        return parameter.Value;
                    }
                }

                throw new ArgumentException("No value given for parameter '" + _name + "'");
            }
        }

        private sealed class Negate : Expression
        {
            private readonly Expression _operand;

            public Negate(Expression operand)
            {
                _operand = operand;
            }

            protected override double Evaluate(ParameterInfo[] parameters)
            {
                return -_operand.Evaluate(parameters);
            }
        }

        private sealed class Binary : Expression
        {
            private readonly char _operator;
            private readonly Expression _left;
            private readonly Expression _right;

            public Binary(char @operator, Expression left, Expression right)
            {
                _operator = @operator;
                _left = left;
                _right = right;
            }

            protected override double Evaluate(ParameterInfo[] parameters)
            {
                // Both sides are always evaluated, left first, so a missing parameter on either
                // side throws even in a case like 0*x.
                var left = _left.Evaluate(parameters);
                var right = _right.Evaluate(parameters);
                switch (_operator)
                {
                    case '+': return left + right;
                    case '-': return left - right;
                    case '*': return left * right;
                    // This is double division, so dividing by zero gives infinity or NaN instead
                    // of throwing.
                    case '/': return left / right;
                    // Only '^' reaches this point from the parser, so every other operator falls
                    // through to Math.Pow.
                    default: return Math.Pow(left, right);
                }
            }
        }

        private sealed class Parser
        {
            private readonly string _text;
            /// <summary>
            /// Index of the next unread character. It only moves forward, except when a number scan
            /// is rolled back.
            /// </summary>
            private int _position;

            public Parser(string text)
            {
                _text = text;
            }

            public bool AtEnd => _position >= _text.Length;

            public char Current => _text[_position];

            public FormatException Error(string message)
            {
                return new FormatException("Formula \"" + _text + "\" at " + _position + ": " + message);
            }

            public void SkipSpaces()
            {
                while (!AtEnd && char.IsWhiteSpace(Current))
                {
                    _position++;
                }
            }

            /// <summary>
            /// Skips whitespace before looking, so spaces are allowed around every operator and
            /// parenthesis. The character is consumed only on a match.
            /// </summary>
            private bool Accept(char c)
            {
                SkipSpaces();
                if (!AtEnd && Current == c)
                {
                    _position++;
                    return true;
                }

                return false;
            }

            // sum := product (('+' | '-') product)*
            public Expression ParseSum()
            {
                // The loop builds a left-leaning tree, which makes + and - left-associative: 8-3-2
                // becomes (8-3)-2 = 3.
                var left = ParseProduct();
                while (true)
                {
                    if (Accept('+'))
                    {
                        left = new Binary('+', left, ParseProduct());
                    }
                    else if (Accept('-'))
                    {
                        left = new Binary('-', left, ParseProduct());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            // product := unary (('*' | '/') unary)*
            private Expression ParseProduct()
            {
                // The same left-leaning loop applies to * and /: 8/4/2 is (8/4)/2 = 1.
                var left = ParseUnary();
                while (true)
                {
                    if (Accept('*'))
                    {
                        left = new Binary('*', left, ParseUnary());
                    }
                    else if (Accept('/'))
                    {
                        left = new Binary('/', left, ParseUnary());
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            // unary := ('-' | '+') unary | power
            private Expression ParseUnary()
            {
                // Recursion allows repeated signs: --3 is Negate(Negate(3)) = 3, and +-3 is -3,
                // since unary plus adds no node.
                if (Accept('-'))
                {
                    return new Negate(ParseUnary());
                }

                if (Accept('+'))
                {
                    return ParseUnary();
                }

                return ParsePower();
            }

            // power := primary ('^' unary)?   (so 2^3^2 = 2^9 and -2^2 = -4)
            private Expression ParsePower()
            {
                var left = ParsePrimary();
                if (Accept('^'))
                {
                    // The exponent is parsed by ParseUnary, which itself reaches ParsePower. This
                    // gives right association and allows a signed exponent: 2^-1 is 0.5.
                    return new Binary('^', left, ParseUnary());
                }

                return left;
            }

            // primary := number | name | '(' sum ')'
            private Expression ParsePrimary()
            {
                SkipSpaces();
                // Because spaces were skipped first, trailing blanks still count as the end, so "1
                // + " fails here.
                if (AtEnd)
                {
                    throw Error("unexpected end");
                }

                if (Accept('('))
                {
                    var inner = ParseSum();
                    if (!Accept(')'))
                    {
                        throw Error("')' expected");
                    }

                    return inner;
                }

                var start = _position;
                if (char.IsDigit(Current) || Current == '.')
                {
                    // Digits and dots are taken greedily, so "1.2.3" is scanned as one token and
                    // then rejected by TryParse below.
                    while (!AtEnd && (char.IsDigit(Current) || Current == '.'))
                    {
                        _position++;
                    }

                    // An exponent part is taken only when at least one digit follows the e or its
                    // sign. So 1e3 is 1000, while in "2e" the scan stops before 'e' and Parse
                    // later fails on it.
                    if (!AtEnd && (Current == 'e' || Current == 'E'))
                    {
                        var mark = _position;
                        _position++;
                        if (!AtEnd && (Current == '+' || Current == '-'))
                        {
                            _position++;
                        }

                        if (AtEnd || !char.IsDigit(Current))
                        {
                            // Rolls back to just before 'e', so neither the 'e' nor a sign becomes
                            // part of the number.
                            _position = mark;
                        }

                        while (!AtEnd && char.IsDigit(Current))
                        {
                            _position++;
                        }
                    }

                    double value;
                    // The invariant culture keeps '.' as the decimal separator whatever the
                    // machine's locale.
                    if (!double.TryParse(_text.Substring(start, _position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        // The position moves back to the start of the number so the error points
                        // at it; "." alone fails here.
                        _position = start;
                        throw Error("bad number");
                    }

                    return new Number(value);
                }

                if (char.IsLetter(Current) || Current == '_')
                {
                    // A name begins with a letter or underscore and may then contain digits, so x1
                    // and _rate are both names.
                    while (!AtEnd && (char.IsLetterOrDigit(Current) || Current == '_'))
                    {
                        _position++;
                    }

                    return new Parameter(_text.Substring(start, _position - start));
                }

                // Any other character cannot start an operand, such as ')' where an operand is
                // expected, or a stray symbol.
                throw Error("unexpected '" + Current + "'");
            }
        }
    }
}
