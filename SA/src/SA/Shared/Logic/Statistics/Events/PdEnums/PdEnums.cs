using System.ComponentModel;

namespace SA.Shared.Logic.Statistics.Events.PdEnums
{
    /// <summary>
    /// Партнер платформы
    /// </summary>
    [DisplayName("partner/pd")]
    public sealed class Partner : Abstract.StringEnum { }
    
    /// <summary>
    /// Партнер входа в игру
    /// </summary>
    [DisplayName("login_partner/pd")]
    public sealed class LoginPartner : Abstract.StringEnum { }

    /// <summary>
    /// ID оффера
    /// </summary>
    [DisplayName("offer_id/pd")]
    public sealed class OfferId : Abstract.StringEnum { }

    /// <summary>
    /// ID пака
    /// </summary>
    [DisplayName("pack_id/pd")]
    public sealed class PackId : Abstract.StringEnum { }

    /// <summary>
    /// ID предмета
    /// </summary>
    [DisplayName("item_id/pd")]
    public sealed class ItemId : Abstract.StringEnum { }

    /// <summary>
    /// ID бустера
    /// </summary>
    [DisplayName("booster_id/pd")]
    public sealed class BoosterId : Abstract.StringEnum { }

    /// <summary>
    /// ID скипа времени
    /// </summary>
    [DisplayName("skip_time_id/pd")]
    public sealed class SkipTimeId : Abstract.StringEnum { }

    /// <summary>
    /// ID квеста
    /// </summary>
    [DisplayName("quest_id/pd")]
    public sealed class QuestId : Abstract.StringEnum { }

    /// <summary>
    /// ID юнита
    /// </summary>
    [DisplayName("unit_id/pd")]
    public sealed class UnitId : Abstract.StringEnum { }

    /// <summary>
    /// ID здания
    /// </summary>
    [DisplayName("building_id/pd")]
    public sealed class BuildingId : Abstract.StringEnum { }

    /// <summary>
    /// Тип исследования
    /// </summary>
    [DisplayName("research_id/pd")]
    public sealed class ResearchId : Abstract.StringEnum { }

    /// <summary>
    /// Источник
    /// </summary>
    [DisplayName("source_type/pd")]
    public sealed class SourceType : Abstract.StringEnum { }

    /// <summary>
    /// Тип юнита
    /// </summary>
    [DisplayName("unit_type/pd")]
    public sealed class UnitType : Abstract.StringEnum { }

    /// <summary>
    /// Тип цели предмета
    /// </summary>
    [DisplayName("item_target_type/pd16")]
    public sealed class ItemTargetType : Abstract.StringEnum { }

    /// <summary>
    /// ID цели предмета
    /// </summary>
    [DisplayName("item_target_id/pd")]
    public sealed class ItemTargetId : Abstract.StringEnum { }

    /// <summary>
    /// Тип предмета
    /// </summary>
    [DisplayName("item/pd")]
    public sealed class ItemNameType : Abstract.StringEnum { }
    
    /// <summary>
    /// Лига
    /// </summary>
    [DisplayName("league/pd")]
    public sealed class League : Abstract.StringEnum { }

    /// <summary>
    /// Идентификатор текущей лиги
    /// </summary>
    [DisplayName("current_league/pd")]
    public sealed class CurrentLeague : Abstract.StringEnum { }

    /// <summary>
    /// Идентификатор текущей лиги корпорации
    /// </summary>
    [DisplayName("current_corporation_league/pd")]
    public sealed class CurrentCorporationLeague : Abstract.StringEnum { }
    
    /// <summary>
    /// ID сундука
    /// </summary>
    [DisplayName("chest_id/pd")]
    public sealed class ChestId : Abstract.StringEnum { }

    /// <summary>
    /// За что выдаются деньги
    /// </summary>
    [DisplayName("reason/pd")]
    public sealed class FunnelDataReason : Abstract.StringEnum { }

    /// <summary>
    /// Реалм
    /// </summary>
    [DisplayName("realm/pd")]
    public sealed class Realm : Abstract.StringEnum { }

    /// <summary>
    /// Предыдущий реалм
    /// </summary>
    [DisplayName("realm_previous/pd")]
    public sealed class PreviousRealm : Abstract.StringEnum { }

    /// <summary>
    /// Уникальный Id на нажатие по баннеру или кнопке баннера
    /// </summary>
    [DisplayName("banner/pd")]
    public sealed class BannerId : Abstract.StringEnum { }

    /// <summary>
    /// Апгрейд
    /// </summary>
    [DisplayName("upgrade_target_type/pd")]
    public sealed class UpgradeTargetType : Abstract.StringEnum { }

    /// <summary>
    /// Имя события
    /// </summary>
    [DisplayName("event_name/pd")]
    public sealed class EventName : Abstract.StringEnum { }
}
