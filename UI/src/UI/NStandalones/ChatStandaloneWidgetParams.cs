/*
 * Parameters for the chat widget: a show flag and four anchor offsets, which default to 118, -130,
 * -4 and 78.
 */
namespace UI.NStandalones
{
    public class ChatStandaloneWidgetParams : StandaloneWidgetParams
    {
        public int LeftAnchorOffset;
        public int RightAnchorOffset;
        public int BottomAnchorOffset;
        public int TopAnchorOffset;
        
        public ChatStandaloneWidgetParams(bool showChat = false, 
            int leftAnchorOffset = 118, int rightAnchorOffset = -130, int bottomAnchorOffset = -4, int topAnchorOffset = 78) : base(true)
        {
            // The base receives true but Show is overwritten here, so the effective flag is
            // showChat, which is false by default.
            Show = showChat;
            LeftAnchorOffset = leftAnchorOffset;
            RightAnchorOffset = rightAnchorOffset;
            BottomAnchorOffset = bottomAnchorOffset;
            TopAnchorOffset = topAnchorOffset;
        }
    }
}
