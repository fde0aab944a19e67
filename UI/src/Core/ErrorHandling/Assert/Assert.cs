using System;

namespace Core.ErrorHandling.Assert
{
    /// <summary>
    /// Класс выполняющий проверки аргументов переданых в методы. Использует специфичные исключения
    /// для каждой из проверки, т.е. при неверной проверки выкидывает эксепшен с сообщением
    /// отражающий ошибку пользователя/программиста на правильность использовании указанного метода
    /// (и по сути отображающий от каких входных параметров зависит верность его работы)
    /// </summary>
    public static class Assert
    {
        /// <summary>
        /// Выполняет проверку переданного условия. Если проверка не выполнена выкидывает Exception
        /// </summary>
        /// <param name="condition">Проверяемое условие</param>
        /// <param name="expressionName">Имя для отображения в Exception, если переданное условие не выполняется</param>
        /// <exception cref="Exception"> 
        /// Условие не выполнилось - переданное условие не выполняется, т.е. метод возвращает не true значение
        /// </exception>
        public static void True(bool condition, string expressionName)
        {
            // Throws plain Exception, not ArgumentException, so callers catching ArgumentException
            // will not see this.
            if (!condition)
                throw new Exception("Assert on |" + expressionName + "|");
        }

        /// <summary>
        /// Выполняет проверку что переданый аргумент не равен null. Если проверка не выполнена, то выкидывает ArgumentException
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception если передали null</param>
        /// <param name="value">Аргумент</param>
        /// <exception cref="ArgumentException">Передали аргумент со значением null</exception>
        public static void ArgumentNotNull(string argumentName, object value)
        {
            // Null-only check; default values such as 0 or an empty string pass.
            if (value == null)
                throw new ArgumentException("Argument {" + argumentName + "} cannot be null.");
        }

        /// <summary>
        /// Выполняет проверку переданного массива. На null и непустоту. Если проверка не выполнена
        /// выкидывает ArgumentException
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <exception cref="ArgumentException">
        /// Передали null массив (ArgumentNotNull) или массив элементов которых 0 штук
        /// </exception>
        public static void ArrayNotNullOrEmpty(string argumentName, object[] value)
        {
            // Null is checked first, so value.Length is never read on a null array.
            ArgumentNotNull(argumentName, value);
            if (value.Length == 0)
                throw new ArgumentException("Argument array {" + argumentName + "} cannot be empty.");
        }

        /// <summary>
        /// Выполняет проверку переданой строки на null или пустость
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <exception cref="ArgumentException">Передана строка пустая или равная null</exception>
        public static void StringNotNullOrEmpty(string argumentName, string value)
        {
            // Whitespace-only strings pass; only null and "" fail.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Argument string {" + argumentName + "} cannot be null or empty.");
        }

        /// <summary>
        /// Выполняет проверку переданного целого на отрицательность
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <exception cref="ArgumentException">
        /// Передано целое число отрицательное
        /// </exception>
        public static void ArgumentNonNegative(string argumentName, int value)
        {
            // Zero passes; only values below zero throw.
            if (value < 0)
                throw new ArgumentException("Argument {" + argumentName + "} of value " + value + " cannot be less than zero.");
        }

        /// <summary>
        /// Выполняет проверку переданого вещественного на отрицательность
        /// </summary>
        /// <param name="argumentName">Имя аргумента для отображения в Exception</param>
        /// <param name="value">Аргумент</param>
        /// <exception cref="ArgumentException">
        /// Передано вещественное число отрицательное
        /// </exception>
        public static void ArgumentNonNegative(string argumentName, float value)
        {
            // NaN passes, because NaN < 0 is false.
            if (value < 0)
                throw new ArgumentException("Argument {" + argumentName + "} of value " + value + " cannot be less than zero.");
        }

        /// <summary>
        /// Выполняет проверку переданной строки на то что является корректным URL
        /// </summary>
        /// <param name="argumentName">Имя аргумента переданного в метод</param>
        /// <param name="url">Аргумент. URL, которвый необходимо проверить на корректность</param>
        /// <exception cref="UriFormatException">Передана строка, которая не является URL</exception>
        public static void ArgumentIsValidUrl(string argumentName, string url)
        {
            // Relative URLs fail because UriKind.Absolute is required; a null url also fails
            // rather than throwing ArgumentNullException.
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                throw new UriFormatException("URL argument {" + argumentName + "} of value " + url + " is not of the correct format.");
        }
    }
}
