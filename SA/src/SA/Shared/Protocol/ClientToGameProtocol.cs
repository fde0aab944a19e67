/*
 * Defines the message payloads that a client and the game side exchange, each as a small sealed
 * class marked for MessagePack serialization. Every property carries an integer Key, so
 * MessagePack writes each object as an array whose element positions follow those numbers, and
 * property names never reach the wire. The outer class only groups the types and holds no state or
 * logic. Pairing a request with a reply rests solely on names such as FindCorporations and
 * FindCorporationsResponse. Nothing here checks values, so a payload can arrive with nulls, zero
 * ids or empty lists.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.Params;

namespace SA.Shared.Protocol {
  /// <summary>
  /// Static and without members of its own, so each nested type name is the only thing that sets
  /// one message apart from another.
  /// </summary>
  public static class ClientToGameProtocol {
    /// <summary>
    /// Key numbers are array positions: renumbering or reusing a key on an existing property makes
    /// payloads from builds on the old numbering land in the wrong property.
    /// </summary>
    [MessagePackObject]
    public sealed class ValidateCorporationName {
      [Key(0)]
      public string Name { get; set; }
    }

    [MessagePackObject]
    public sealed class ValidateCorporationTag {
      [Key(0)]
      public string Tag { get; set; }
    }
    
    [MessagePackObject]
    public sealed class FindRecommendedCorporations {
      [Key(0)]
      public RecommendedCorporationSearchInfo SearchInfo { get; set; }
    }

    /// <summary>
    /// IList properties may deserialize as null rather than empty if the sender wrote nil, so
    /// readers should check both.
    /// </summary>
    [MessagePackObject]
    public sealed class FindRecommendedCorporationsResponse {
      [Key(0)]
      public IList<CorporationExtendedInfo> Corporations { get; set; }
    }

    /// <summary>
    /// SearchInfo is a plain string here, while FindRecommendedCorporations uses a property of the
    /// same name typed RecommendedCorporationSearchInfo.
    /// </summary>
    [MessagePackObject]
    public sealed class FindCorporations {
      [Key(0)]
      public string SearchInfo { get; set; }

      /// <summary>
      /// As the second array element, a sender that writes only one element leaves Page at its
      /// default of null.
      /// </summary>
      [Key(1)] 
      public PageInfo Page { get; set; }

    }

    [MessagePackObject]
    public sealed class FindCorporationsResponse {
      [Key(0)]
      public IList<CorporationExtendedInfo> Corporations { get; set; }
    }
    
    [MessagePackObject]
    public sealed class GetTopCorporations {
      [Key(0)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetTopCorporationsResponse {
      [Key(0)]
      public IList<CorporationExtendedInfo> Corporations { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCorporationInfo {
      [Key(0)] 
      public int CorporationId { get; set; }
    }

    [MessagePackObject]
    public sealed class ApplyToCorporation {
      [Key(0)]
      public int CorporationId { get; set; }
    }

    [MessagePackObject]
    public sealed class ApplyToCorporationResponse {
      [Key(0)] 
      public CorporationApplicationResult Result { get; set; }
    }

    [MessagePackObject]
    public sealed class CancelRequest {
      [Key(0)]
      public int CorporationId { get; set; }
    }

    [MessagePackObject]
    public sealed class CreateCorporation {
      [Key(0)]
      public CorporationCreationModel CreationModel { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCorporationMembersResponse {
      [Key(0)]
      public IList<CorporationMemberInfo> Members { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCorporationMember {
      [Key(0)]
      public int UserId { get; set; }
    }

    [MessagePackObject]
    public sealed class MarkNewsAsSeen {
      [Key(0)]
      public int NewsId { get; set; }
    }

    [MessagePackObject]
    public sealed class GetApplicationRequestsResponse {
      [Key(0)]
      public IList<FullCorporationApplicationRequest> Requests { get; set; }
    }

    /// <summary>
    /// IsApproved defaults to false, so a payload that omits the second element is read as a
    /// refusal, not an approval.
    /// </summary>
    [MessagePackObject]
    public sealed class ReplyToCorporationRequest {
      [Key(0)]
      public int UserId { get; set; }
      
      [Key(1)]
      public bool IsApproved { get; set; }
    }

    [MessagePackObject]
    public sealed class EditCorporation {
      [Key(0)]
      public CorporationEditModel EditModel { get; set; }
    }

    [MessagePackObject]
    public sealed class KickFromCorporation {
      [Key(0)]
      public int UserId { get; set; }
    }

    [MessagePackObject]
    public sealed class SetRank {
      [Key(0)]
      public int UserId { get; set; }
      
      /// <summary>
      /// MessagePack writes an enum as its underlying number, so reordering or renumbering
      /// CorporationRank members changes which rank an existing value means.
      /// </summary>
      [Key(1)]
      public CorporationRank Rank { get; set; }
    }
    
    [MessagePackObject]
    public sealed class AddNews {
      [Key(0)]
      public string Message { get; set; }
    }
    
    [MessagePackObject]
    public sealed class IncreaseEfficiencyTier {
      [Key(0)]
      public int UserId { get; set; }
    }
    
    [MessagePackObject]
    public sealed class DecreaseEfficiencyTier {
      [Key(0)]
      public int UserId { get; set; }
    }

    [MessagePackObject]
    public sealed class ClientConnectAndVerify {
      [Key(0)]
      public ConnectionData ConnectionData { get; set; }
    }

    [MessagePackObject]
    public sealed class ClientReconnect {
      [Key(0)]
      public ConnectionData ConnectionData { get; set; }
    }

    /// <summary>
    /// With the default of false, Reconnect must be written explicitly for a reconnecting client,
    /// and a LastReportNumber of 0 is indistinguishable from an absent value.
    /// </summary>
    [MessagePackObject]
    public sealed class ClientUserReady {
      [Key(0)]
      public int LastReportNumber { get; set; }
      
      [Key(1)]
      public bool Reconnect { get; set; }
    }

    [MessagePackObject]
    public sealed class ClientParamsReady {
      /// <summary>
      /// Plain array, so it may be null or empty and the receiver sees no length guarantee.
      /// </summary>
      [Key(0)]
      public ParamsTransferInfo[] ParamsInfos { get; set; }
    }

    [MessagePackObject]
    public sealed class ExecuteCommand {
      /// <summary>
      /// Typed as an interface, this member can only be serialized when MessagePack has a resolver
      /// or Union mapping that records which concrete ICommand type was sent.
      /// </summary>
      [Key(0)]
      public ICommand Command { get; set; }
    }

    [MessagePackObject]
    public sealed class SetAvatarUrl {
      [Key(0)]
      public string Url { get; set; }
    }

    [MessagePackObject]
    public sealed class LoadDataForQuads {
      [Key(0)]
      public LoadQuadsCmdInfo Data { get; set; }
    }

    [MessagePackObject]
    public sealed class GetUsers {
      [Key(0)]
      public int[] UserIds { get; set; }
    }
    
    [MessagePackObject]
    public sealed class GetUsersResponse {
      [Key(0)]
      public ShortUserInfo[] Users { get; set; }
    }

    [MessagePackObject]
    public sealed class GetZoom {
      [Key(0)]
      public ZoomCmdInfo Data { get; set; }
    }

    [MessagePackObject]
    public sealed class ListenToQuadChanges {
      [Key(0)]
      public LoadQuadsCmdInfo Data { get; set; }
    }
    
    [MessagePackObject]
    public sealed class AddMessengerFriend {
      [Key(0)]
      public int UserId { get; set; }
    }

    [MessagePackObject]
    public sealed class ApplyNicknameToken {
      [Key(0)]
      public string NewName { get; set; }
    }

    /// <summary>
    /// ApplyNicknameTokenResponse, ValidateNameResponse and RequestUserNameChangeResponse all carry
    /// the same NicknameChangeResult type, so one result handler can serve all three flows.
    /// </summary>
    [MessagePackObject]
    public sealed class ApplyNicknameTokenResponse {
      [Key(0)]
      public NicknameChangeResult Result { get; set; }
    }

    [MessagePackObject]
    public sealed class ValidateNameResponse {
      [Key(0)]
      public NicknameChangeResult Result { get; set; }
    }
    
    [MessagePackObject]
    public sealed class ValidateName {
      [Key(0)]
      public string NewName { get; set; }
    }

    [MessagePackObject]
    public sealed class LoadSolars {
      /// <summary>
      /// ChunkId is typed PlanetId, so it uses the same id shape as the planet requests below.
      /// </summary>
      [Key(0)]
      public PlanetId ChunkId { get; set; }
    }

    [MessagePackObject]
    public sealed class GetPlanetInfoCommand {
      [Key(0)]
      public PlanetId PlanetId { get; set; }
    }
    
    [MessagePackObject]
    public sealed class RequestUserNameChange {
      [Key(0)]
      public string NewName { get; set; }
    }
    
    [MessagePackObject]
    public sealed class RequestUserNameChangeResponse {
      [Key(0)]
      public NicknameChangeResult Result { get; set; }
    }

    [MessagePackObject]
    public sealed class RequestSystemAction {
      /// <summary>
      /// As with CorporationRank, SystemActionType travels as its numeric value.
      /// </summary>
      [Key(0)]
      public SystemActionType Type { get; set; }
    }

    [MessagePackObject]
    public sealed class ConfirmTimelineProcessStarted {
      [Key(0)]
      public int TimelineId { get; set; }
    }

    [MessagePackObject]
    public sealed class ConfirmTimelineProcessCompleted {
      [Key(0)]
      public int TimelineId { get; set; }
    }
    
    /// <summary>
    /// Receipt and PromoId are separate string elements, and either may arrive null.
    /// </summary>
    [MessagePackObject]
    public sealed class BuyPromo {
      [Key(0)]
      public string Receipt { get; set; }
      
      [Key(1)]
      public string PromoId { get; set; }
    }
    
    /// <summary>
    /// ContactId is a long, unlike the int UserId used by other messages, so the two id kinds
    /// cannot be passed in each other's place without conversion.
    /// </summary>
    [MessagePackObject]
    public sealed class BanUser {
      [Key(0)]
      public long ContactId { get; set; }

      /// <summary>
      /// Minutes is a signed int with no range enforced here, so zero or negative values reach the
      /// receiver unchanged.
      /// </summary>
      [Key(1)]
      public int Minutes { get; set; } 
    }

    [MessagePackObject]
    public sealed class ConfirmQuestCompleted {
      [Key(0)]
      public int QuestId { get; set; }
    }

    [MessagePackObject]
    public sealed class CheckNpcFree {
      [Key(0)]
      public PlanetId PlanetId { get; set; }
    }

    /// <summary>
    /// Takes the same long ContactId as BanUser and asks for the matching PlanetId.
    /// </summary>
    [MessagePackObject]
    public sealed class GetPlanetIdByContactId {
      [Key(0)]
      public long ContactId { get; set; }
    }
    
    [MessagePackObject]
    public sealed class GetLeagueUsers {
      [Key(0)]
      public int LeagueId { get; set; }
      
      [Key(1)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetLeagueUsersResponse {
      [Key(0)]
      public IList<LeagueUser> LeagueUsers { get; set; }
    }

    [MessagePackObject]
    public sealed class GetLeagueCorporations {
      [Key(0)]
      public int LeagueId { get; set; }
      
      [Key(1)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetLeagueCorporationsResponse {
      [Key(0)]
      public IList<LeagueCorporation> LeagueCorporations { get; set; }
    }

    [MessagePackObject]
    public sealed class GetLeagueUser {
      [Key(0)]
      public int UserId { get; set; }
    }
    
    [MessagePackObject]
    public sealed class GetLeagueCorporation {
      [Key(0)]
      public int CorporationId { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCurrentEventsResponse {
      [Key(0)]
      public IList<PersonalDailyEventTransferable> CurrentEvents { get; set; }
    }

    [MessagePackObject]
    public sealed class GetNextEventsResponse {
      [Key(0)]
      public IList<DailyEventTransferable> NextEvents { get; set; }
    }

    /// <summary>
    /// EventId is a Guid, whereas corporations, users and leagues are identified by int.
    /// </summary>
    [MessagePackObject]
    public sealed class GetCorporateEventTop {
      [Key(0)]
      public Guid EventId { get; set; }
      
      [Key(1)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCorporateEventTopResponse {
      [Key(0)]
      public IList<DailyEventCorporation> Corporations { get; set; }
    }

    [MessagePackObject]
    public sealed class GetPersonalEventTop {
      [Key(0)]
      public Guid EventId { get; set; }
      
      [Key(1)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetPersonalEventTopResponse {
      [Key(0)]
      public IList<DailyEventUser> Users { get; set; }
    }

    /// <summary>
    /// Count is an int with no bounds here, so zero or negative requests are passed through as
    /// sent.
    /// </summary>
    [MessagePackObject]
    public sealed class GetNextEvents {
      [Key(0)]
      public int Count { get; set; }
    }
    
    /// <summary>
    /// Three elements in the order event, corporation and page, so a sender must write all three
    /// positions for Page to be read.
    /// </summary>
    [MessagePackObject]
    public sealed class GetCorporationPersonalEventTop {
      [Key(0)]
      public Guid EventId { get; set; }
      
      [Key(1)]
      public int CorporationId { get; set; }
      
      [Key(2)]
      public PageInfo Page { get; set; }
    }

    [MessagePackObject]
    public sealed class GetCorporationPersonalEventTopResponse {
      [Key(0)]
      public IList<DailyEventUser> Users { get; set; }
    }

    /// <summary>
    /// Target reuses PlanetId, the type used for planet lookups and NPC checks above.
    /// </summary>
    [MessagePackObject]
    public sealed class TeleportBase {
      [Key(0)]
      public PlanetId Target { get; set; }
    }
  }
}
