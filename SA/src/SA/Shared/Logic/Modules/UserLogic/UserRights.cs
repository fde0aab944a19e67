/*
 * Bit flags for user permissions; they combine, and None grants nothing.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic {
    [Flags]
    public enum UserRights {
        None = 0,
        TextMarkup = 1,
        BanUsers = 2,
        UseCheats = 4,
        ModeratorOrAdministrator = 8,
    }
}
