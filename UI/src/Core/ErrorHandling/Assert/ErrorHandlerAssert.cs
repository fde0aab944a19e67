using System;
using Core.ErrorHandling;
using Core.ErrorHandling.Assert;

namespace Core.ErrorHandling.Assert
{
    /// <summary>
    /// Аналогичен классу Assert. Но отличия от последнего заключается в том, что проверки которые фейлятся работают
    /// через обработчик ошибок, который потом выкидывает Exception дальше по иерархии. Решение используется когда
    /// мы хотим информировать об провале проверки через обработчик ошибок, но не хотим прерывать текущий метод по
    /// причине Exception вылетевшего внутри проваленной проверки 
    /// </summary>
    public static class ErrorHandlerAssert
    {
        /// <summary>
        /// Выполняет проверку переданного условия. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="condition">Проверяемое условие</param>
        /// <param name="expressionName">Имя для отображения в Exception, если переданное условие не выполняется</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool True(bool condition, string expressionName)
        {
            // The throw and catch lets the report carry the Assert message and stack trace from
            // ex.ToString().
            try
            {
                Assert.True(condition, expressionName);
            }
            catch (Exception ex)
            {
                // The handler gets a ReloadableException named "Assert_" plus the expression name;
                // the caller gets false and keeps running.
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + expressionName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку что переданый аргумент не равен null. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception если передали null</param>
        /// <param name="value">Аргумент</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool ArgumentNotNull(string argumentName, object value)
        {
            try
            {            
                Assert.ArgumentNotNull(argumentName, value);
            }
            catch (Exception ex)
            {
                // Tags the report with the argument name, so every failed check on one argument
                // shares the same unique type.
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку переданного массива. На null и непустоту. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool ArrayNotNullOrEmpty(string argumentName, object[] value)
        {
            try
            {
                // Both null and empty arrays end here and both are reported under the same
                // "Assert_" name.
                Assert.ArrayNotNullOrEmpty(argumentName, value);
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку переданой строки на null или пустость. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool StringNotNullOrEmpty(string argumentName, string value)
        {
            try
            {
                // Returns false after reporting, so the caller must check the result to skip work
                // on a bad string.
                Assert.StringNotNullOrEmpty(argumentName, value);
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку переданного целого на отрицательность. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool ArgumentNonNegative(string argumentName, int value)
        {
            try
            {
                // Same pattern as the other checks: report, then return false instead of
                // rethrowing.
                Assert.ArgumentNonNegative(argumentName, value);
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку переданого вещественного на отрицательность. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool ArgumentNonNegative(string argumentName, float value)
        {
            try
            {
                // A NaN value passes as in Assert, so true does not prove the value is a number.
                Assert.ArgumentNonNegative(argumentName, value);
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Выполняет проверку переданной строки на то что является корректным URL. Если проверка не выполнена, то передает ее обработчику ошибок
        /// </summary>
        /// <param name="argumentName">Имя аргумента переданного в метод</param>
        /// <param name="url">Аргумент. URL, которвый необходимо проверить на корректность</param>
        /// <returns>Результат проверки. В случае ошибок в выполнении проверки, возвращается false</returns>
        public static bool ArgumentIsValidUrl(string argumentName, string url)
        {
            try
            {
                // Any exception, not only UriFormatException, is reported and turned into false.
                Assert.ArgumentIsValidUrl(argumentName, url);
            }
            catch (Exception ex)
            {
                ErrorHandler.Process(new ReloadableException(GameErrorType.Excp, "Assert_" + argumentName, "Assert", ex.ToString()));
                return false;
            }

            return true;
        }
    }
}
