/*
 * Nickname change outcomes, numbered from 0 in declaration order, with None as the default.
 */
namespace SA.Shared.Logic.Commands.Results {
    public enum NicknameChangeResult {
        None,
        Success,
        NotUnique,
        TooShort,
        TooLong,
        NoSpecialSymbols,
        NoToken,
        SameName,
        IsNotUnique,
        Max_Symbol_Count,
        Min_Symbol_Count,
    }
}
