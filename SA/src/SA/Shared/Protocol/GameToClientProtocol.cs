using System;
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;
using SA.Shared.Logic.Transferable.Params;

// Messages the game server pushes to the client, one per one-way delegate of Protocol with the
// same name. Each travels as the byte[] argument, LZ4 MessagePack, fields by Key index.
namespace SA.Shared.Protocol.GameToClientProtocol {
  /// <summary>
  /// The server is going down; the client drops the session.
  /// </summary>
  [MessagePackObject]
  public sealed class SoftStop {
    [Key(0)]
    public TimeSpan Timeout { get; set; }
  }

  [MessagePackObject]
  public sealed class ParamsDownload {
    [Key(0)]
    public DownloadableParamsTransferInfo[] ParamsInfos { get; set; }
  }

  [MessagePackObject]
  public sealed class ConfirmTimelineProcessCreation {
    [Key(0)]
    public int TimelineId { get; set; }
  }

  [MessagePackObject]
  public sealed class CompleteTimelineProcessCommand {
    [Key(0)]
    public int TimelineId { get; set; }

    /// <summary>
    /// True when the client may finish the process itself even if it no longer holds it.
    /// </summary>
    [Key(1)]
    public bool CanFinishLocally { get; set; }
  }

  [MessagePackObject]
  public sealed class SendNotice {
    [Key(0)]
    public Notice Notice { get; set; }
  }

  [MessagePackObject]
  public sealed class OfflineReportsCommand {
    [Key(0)]
    public Report[] Reports { get; set; }
  }

  [MessagePackObject]
  public sealed class SendContactId {
    [Key(0)]
    public long ContactId { get; set; }
  }

  [MessagePackObject]
  public sealed class SendQuestsCommand {
    [Key(0)]
    public List<UserQuestContainer> UserQuestContainers { get; set; }
  }

  [MessagePackObject]
  public sealed class SendQuestCompleted {
    [Key(0)]
    public int QuestId { get; set; }
  }

  [MessagePackObject]
  public sealed class SetTutorialCommand {
    [Key(0)]
    public TutorialSequence Sequence { get; set; }

    [Key(1)]
    public TutorialBookmark Bookmark { get; set; }
  }

  [MessagePackObject]
  public sealed class SendNpcAdded {
    [Key(0)]
    public List<NpcInfo> Npcs { get; set; }
  }

  [MessagePackObject]
  public sealed class SendNpcRemoved {
    [Key(0)]
    public List<Guid> NpcIds { get; set; }
  }

  [MessagePackObject]
  public sealed class SendForeignFlights {
    [Key(0)]
    public FlightReportInfo[] Flights { get; set; }
  }

  [MessagePackObject]
  public sealed class SendForeignFlight {
    [Key(0)]
    public FlightReportInfo Flight { get; set; }
  }

  [MessagePackObject]
  public sealed class SendCorporationFlight {
    [Key(0)]
    public FlightReportInfo Flight { get; set; }
  }

  [MessagePackObject]
  public sealed class SendCorporationForeignFlight {
    [Key(0)]
    public FlightReportInfo Flight { get; set; }
  }
}
