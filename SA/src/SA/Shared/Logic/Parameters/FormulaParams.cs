using System.Collections.Generic;
using PelteLix.UnityCore.Utils.ExpressionParsing;

namespace SA.Shared.Logic.Parameters
{
    /// <summary>
    /// Holds raw formula strings per daily event and their parsed forms; constructing an instance
    /// replaces the shared Instance.
    /// </summary>
    public class FormulaParams : BaseParams
    {
        #region Props and Fields
        
        public static FormulaParams Instance;

        public Dictionary<FormulaDailyEvent, string> Formulas;
        
        /// <summary>
        /// Dictionary to store parsed Formulas
        /// FormulaDailyEvent is a key for Dictionary, please, don't allow to have'em duplicated.
        /// </summary>
        private readonly Dictionary<FormulaDailyEvent, Expression> _parsedFormulas = new Dictionary<FormulaDailyEvent, Expression>();

        private bool _isInitialized;
        #endregion
        
        #region Logic
        
        public FormulaParams()
        {
            Instance = this;
        }
        
        /// <summary>
        /// Parse all stored formulas
        /// It's blocking method and very resource intensive, so we should call it once
        /// </summary>
        public void Init()
        {
            // This check runs outside the lock as a fast path; it is repeated inside the lock so
            // two threads calling Init together parse only once.
            if (_isInitialized)
            {
                return;
            }

            lock (_parsedFormulas)
            {
                if (_isInitialized)
                {
                    return;
                }

                // Formulas must contain an entry for every enum value except None, or the indexer
                // throws KeyNotFoundException and Init stops partway with _isInitialized still
                // false.
                foreach (FormulaDailyEvent formula in System.Enum.GetValues(typeof(FormulaDailyEvent)))
                {
                    if (formula == FormulaDailyEvent.None)
                    {
                        continue;
                    }

                    var expression = Expression.Parse(Formulas[formula]);
                    // Add throws if the key already exists, so a second parse pass after a partial
                    // failure fails on the keys already added.
                    _parsedFormulas.Add(formula, expression);
                }

                _isInitialized = true;
            }
        }
        
        /// <summary>
        /// Get prepared and compiled formula
        /// Compilation is a very resource intensive and long action, so we should to do it once.
        /// </summary>
        public Expression GetFormula(FormulaDailyEvent dailyEventFormula)
        {
            Expression expression;
            lock (_parsedFormulas)
            {
                // Returns null for None, for unknown keys and for any call made before Init.
                _parsedFormulas.TryGetValue(dailyEventFormula, out expression);
            }

            return expression;
        }

        /// <summary>
        /// Replacing formulas after Init has no effect on parsed results, because Init only parses
        /// once.
        /// </summary>
        public void SetFormulas(Dictionary<FormulaDailyEvent, string> formulas)
        {
            Formulas = formulas;
        }
        #endregion
    }
}
