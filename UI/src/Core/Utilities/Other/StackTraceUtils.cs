namespace Core.Utilities.Other
{
    /// <summary>
    /// Используется для поиска функции, которая вызвала ошибку по трейсу
    /// </summary>
    public static class StackTraceUtils
    {
        /// <summary>
        /// Выделяет цель из трейса. По простому "NA"
        /// </summary>
        public static string GetTraceTarget(string trace)
        {
            // Returned when splitting fails, such as on a null trace.
            string target = "NA";
            try
            {
                string[] splitted = trace.Split('\n');
                // The first line of the trace is taken as the target.
                target = splitted[0];
            }
#pragma warning disable 
            catch (System.Exception e)
            {

            }
#pragma warning restore
            return target;
        }
    }
}
