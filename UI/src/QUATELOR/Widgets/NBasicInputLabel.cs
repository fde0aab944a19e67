using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets.Labels;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// The label of a number input: a whole number written to it is shown in the chosen format (e.g. with thousands
    /// separators); any other text is shown as it is.
    /// </summary>
    public class NBasicInputLabel : NLabel
    {
        private NFormatHelperEnums.ValueFormatLong? _format;

        public void SetFormat(NFormatHelperEnums.ValueFormatLong format)
        {
            _format = format;
        }

        public override string text
        {
            get { return base.text; }
            set
            {
                long number;
                if (_format.HasValue && long.TryParse(value, out number))
                {
                    value = ValueFormatHelper.ApplyFormatLong(number, _format.Value);
                }

                base.text = value;
            }
        }
    }
}
