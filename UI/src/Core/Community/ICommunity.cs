/*
 * Opens a community page chosen from four values, with Default as 0.
 */
namespace Core.Community
{
    public enum CommunityPage
    {
        Default, 
        News,
        Events,
        Forum
    }

    public interface ICommunity
    {
        void OpenPage(CommunityPage page);
    }
}
