/*
 * Rally widget parameters extended with one rally side.
 */
namespace UI.NScreens
{
    public class RallySlotListParams : RallyWidgetParameters
    {
        public RallySlotListParams(RallySide side, RallyModel model, RallyUser currentUser) : base(model, currentUser)
        {
            Side = side;
        }

        public RallySide Side { get; private set; }
    }
}
