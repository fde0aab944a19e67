namespace SA.Common.Versioning
{
    public static class VersionExtensions
    {
        /// <summary>
        /// A dotted version ("1.2.3.4") as one number, one byte per part from the left: 1.2.3.4
        /// gives 0x01020304. Missing parts count as 0, parts above 255 as 255, and text that is no
        /// number as 0.
        /// </summary>
        public static uint GetVersionNumber(this string version)
        {
            uint number = 0;
            string[] parts = string.IsNullOrEmpty(version) ? new string[0] : version.Split('.');
            for (int i = 0; i < 4; i++)
            {
                uint part = 0;
                if (i < parts.Length)
                {
                    uint.TryParse(parts[i], out part);
                }

                number = (number << 8) | (part > 255 ? 255u : part);
            }

            return number;
        }
    }
}
