/*
 * Declares the settable fields of a contact: id, nickname, text colour, corp tag and tier, avatar
 * URL and league.
 */
namespace SA.Messenger.Models
{
    public interface IBasicContact
    {
        long ContactId { get; set; }
        string Nickname { get; set; }
        int TextColor { get; set; }
        string CorpTag { get; set; }
        int CorpTier { get; set; }
        string AvatarUrl { get; set; }
        int League { get; set; }
    }
}
