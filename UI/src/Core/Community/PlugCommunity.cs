/*
 * Implements ICommunity with a constructor and an OpenPage that do nothing.
 */
namespace Core.Community
{
    public class PlugCommunity : ICommunity
    {
        public PlugCommunity()
        {
        }

        public void OpenPage(CommunityPage page)
        {
        }
    }
}
