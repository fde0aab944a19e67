/*
 * Holds the state behind a corporation editing screen and turns it into calls on the client
 * corporation system. The screen sets text and number properties such as name, tag, join id, rally
 * target and rally id, and a command method reads them when it runs. The Update methods refill
 * four reusable lists from asynchronous callbacks, clearing each list first so that it mirrors the
 * latest reply. Every call goes through the Actions or Management shortcuts, which look up
 * GameClient.Instance.CorporationSystem on each access, so that system must exist before any
 * command or update is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Client.Corporations;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;
using QUATELOR.Localization;

namespace Core.Utilities.Other
{
    public class CorporationEditorModel
    {
        /// <summary>
        /// Each list is created once and afterwards only refilled, so a caller holding the
        /// reference from a getter sees later updates; PageSize is only the starting capacity, not
        /// a limit.
        /// </summary>
        public CorporationEditorModel()
        {
            _corporationMembers = new List<Member>(PageSize);
            _recommendedCorporations = new List<CorporationInfo>(PageSize);
            _rallies = new List<string>(PageSize);
            _topCorporations = new List<CorporationExtendedInfo>(PageSize);
        }

        public string Name { get; set; }
        public string Tag { get; set; }
        public bool RequiresRequestApproval { get; set; }

        /// <summary>
        /// Read only by ApplyToCorporation, so it must be set before that call.
        /// </summary>
        public int CorporationIdToJoin { get; set; }

        public List<Member> CorporationMembers
        {
            get { return _corporationMembers; }
        }

        public List<CorporationInfo> RecommendedCorporations
        {
            get { return _recommendedCorporations; }
        }

        public List<string> Rallies
        {
            get { return _rallies; }
        }

        /// <summary>
        /// Expected as "X,Y" with both parts fitting a short, for example "12,-4"; CreateRally
        /// parses it.
        /// </summary>
        public string RallyTarget { get; set; }

        /// <summary>
        /// Must be a Guid string for JoinRally; UpdateRallies overwrites it with the first rally's
        /// id.
        /// </summary>
        public string RallyId { get; set; }

        public List<CorporationExtendedInfo> TopCorporations
        {
            get { return _topCorporations; }
        }

        /// <summary>
        /// Sends the current Name, Tag and approval flag as a creation request; the reply callback
        /// is empty, so the outcome is not reflected in this model.
        /// </summary>
        public void CreateCorporation()
        {
            var corporationManagement = Management;
            var model = new SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel
                            {
                                Name = Name,
                                Tag = Tag,
                                RequiresRequestApproval = RequiresRequestApproval
                            };
            corporationManagement.CreateCorporation(model, (result =>
                                                                {
                                                                }));
        }

        public void EditCorporation()
        {
            // The current corporation info is sent along with the new values, and the reply is
            // discarded as in CreateCorporation.
            var corporationInfo = GameClient.Instance.CorporationSystem.GetCurrentCorporation();
            Management.EditCorporation(
                new SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel(Name+"!", Tag, corporationInfo),
                ( result =>
                {
                }));
        }

        public void LeaveCorporation()
        {
            // No callback is passed, so the result is not observed here; the same holds for
            // ApplyToCorporation below.
            Actions.LeaveCorporation(null);
        }

        public void ApplyToCorporation()
        {
            Actions.ApplyToCorporation(CorporationIdToJoin, null);
        }

        /// <summary>
        /// Requests recommendations with a default filter and applies to the first one that accepts
        /// members without approval; when results exist but all require approval, nothing is sent
        /// and nothing is logged.
        /// </summary>
        public void ApplyToFirstCorporation()
        {
            var filter = new RecommendedCorporationSearchInfo();
            Actions.FindRecommendedCorporations(filter, (c =>
                                                {
                                                    if (c != null && c.Any())
                                                    {
                                                        var availableCorporation = c.FirstOrDefault(x => x.Info.RequiresRequestApproval == false);
                                                        if (availableCorporation != null)
                                                        {
                                                            Actions.ApplyToCorporation(availableCorporation.Info.CorporationId, null);
                                                        }
                                                    } else
                                                    {
                                                        uLogger.Log("No corporations found", uLogLevel.Warning, uLogSystem.Corporations);
                                                    }
                                                }) );
        }

        /// <summary>
        /// Fetches the pending applications and accepts each one by user id, sending one reply per
        /// request; if the fetch fails or returns no data, nothing happens.
        /// </summary>
        public void ApproveAllApplications()
        {
            Management.GetApplicationRequests(result =>
            {
                if (result.Success && result.Data != null)
                {
                    foreach (var request in result.Data)
                    {
                        Management.ReplyToCorporationRequest(request.UserId, true, null);
                    }
                }
            });
        }

        public void CreateRally()
        {
            // For "12,-4" this gives X 12 and Y -4; input with fewer than two parts throws
            // IndexOutOfRangeException, and non-numeric or out-of-range parts make short.Parse
            // throw before any command is sent.
            var splitted = RallyTarget.Split(',');
            var planetId = new PlanetId
                               {
                                   X = short.Parse(splitted[0]),
                                   Y = short.Parse(splitted[1])
                               };
            // The rally uses a fixed one-minute countdown and a fixed force of 50 light fighters,
            // 10 heavy fighters and 5 cruisers; only the target comes from the model.
            var cmd = new SA.Shared.Logic.Commands.CreateRallyCmd
                          {
                              TargetPlanet = planetId,
                              DeployCountdown = TimeSpan.FromMinutes(1),
                              Units = new List<UnitInfo>
                                          {
                                              new UnitInfo {Id = "LightFighter", Count = 50},
                                              new UnitInfo {Id = "HeavyFighter", Count = 10},
                                              new UnitInfo {Id = "Cruiser", Count = 5}
                                          }
                          };
            Actions.CreateRally(cmd, result => uLogger.Log("Rally creation result: "+result, uLogLevel.Debug, uLogSystem.Corporations));
        }

        public void JoinRally()
        {
            // new Guid throws FormatException if RallyId is not a valid Guid string; running
            // UpdateRallies first fills it when at least one rally exists.
            var cmd = new SA.Shared.Logic.Commands.JoinRallyCmd
                          {
                              RallyId = new Guid(RallyId),
                              Units = new List<UnitInfo>
                                          {
                                              new UnitInfo {Id = "LightFighter", Count = 50}
                                          }
                          };
            Actions.JoinRally(cmd, result => uLogger.Log("Rally join result: " + result, uLogLevel.Debug, uLogSystem.Corporations));
        }

        /// <summary>
        /// The list is cleared before success is checked, so a failed request leaves it empty
        /// rather than showing stale members.
        /// </summary>
        public void UpdateMembers()
        {
            Actions.GetCorporationMembers( (result =>
                                            {
                                                _corporationMembers.Clear();
                                                if (result.Success)
                                                {
                                                    var members = result.Data.Select(cmi =>
                                                                                         {
                                                                                             return new Member(cmi.UserId,
                                                                                                        ToString(cmi));
                                                                                         });
                                                    _corporationMembers.AddRange(members);
                                                }
                                            }) );
        }

        /// <summary>
        /// Builds one display line of seven space-separated fields: id, rank, power, the localized
        /// last-online date, and then the labelled tier, efficiency and salary values.
        /// </summary>
        private static string ToString(CorporationMemberInfo memberInfo)
        {
            return string.Format("{0} {1} {2} {3} {4} {5} {6}",
                                 memberInfo.UserId, memberInfo.Rank, memberInfo.Power,
                                 NLocaleSystem.GetDateString(memberInfo.LastOnline),
                                 "Tier: "+memberInfo.EfficiencyTier, "Ef: "+memberInfo.Efficiency, "Sl: "+memberInfo.AvailableSalary);
        }

        /// <summary>
        /// Filters by the current user's power and keeps only each result's Info; a null reply
        /// leaves the list empty.
        /// </summary>
        public void UpdateRecommendedCorporations()
        {
            Actions.FindRecommendedCorporations(
                new RecommendedCorporationSearchInfo {UserPower = GameClient.Instance.User.Power},
                (recommendedCorporations) =>
                {
                    _recommendedCorporations.Clear();
                    if ( recommendedCorporations != null)
                    {
                        _recommendedCorporations.AddRange( recommendedCorporations.Select( r => r.Info ) );
                    }
                });
        }

        public void UpdateRallies()
        {
            Actions.GetRallies( rallies =>
                                 {
                                     _rallies.Clear();
                                     if ( rallies != null && rallies.Any())
                                     {
                                         // Each entry reads "leader members/max", for example "42
                                         // 3/10" for leader 42 with 3 of 10 spots taken.
                                         _rallies.AddRange(
                                             rallies.Select(
                                                 r =>
                                                 string.Format("{0} {1}/{2}", r.LeaderId.ToString(),
                                                               r.Members.Count.ToString(), r.MaxSpots.ToString())));
                                         // Remembers the first rally's id so JoinRally can be
                                         // called without entering one; when no rallies come back,
                                         // RallyId keeps its previous value.
                                         RallyId = rallies.Select(r => r.RallyId).First().ToString();
                                     }
                                 } );
        }

        public void UpdateTopCorporations()
        {
            // Requests only the first page, with PageSize (5) entries.
            Actions.GetTopCorporations(new PageInfo(0, PageSize), topCorporations =>
                                            {
                                                _topCorporations.Clear();
                                                if (topCorporations != null)
                                                {
                                                    _topCorporations.AddRange(topCorporations);
                                                }
                                            });
        }

        /// <summary>
        /// Returns null when CorporationSystem is null; the command methods call through it
        /// directly, so they need the system to exist.
        /// </summary>
        private CorporationActions Actions
        {
            get
            {
                var client = CorporationSystem;
                return client != null ? client.Actions : null;
            }
        }

        private CorporationManagement Management
        {
            get
            {
                var client = CorporationSystem;
                return client != null ? client.Management : null;
            }
        }

        /// <summary>
        /// Null when GameClient.Instance is null; it is looked up on every access rather than
        /// cached.
        /// </summary>
        public ClientCorporationSystem CorporationSystem
        {
            get
            {
                ClientCorporationSystem corporationSystem = null;
                if (GameClient.Instance != null)
                {
                    corporationSystem = GameClient.Instance.CorporationSystem;
                }
                return corporationSystem;
            }
        }

        /// <summary>
        /// Reads the current corporation flights straight from the client's flight store.
        /// </summary>
        public IEnumerable<IFlight> CorporationFlights
        {
            get
            {
                return GameClient.Instance.FlightsStore.GetCorporationFlights();
            }
        }

        private const int PageSize = 5;
        private readonly List<Member> _corporationMembers;
        private readonly List<CorporationInfo> _recommendedCorporations;
        private readonly List<string> _rallies;
        private readonly List<CorporationExtendedInfo> _topCorporations;

        /// <summary>
        /// Immutable pairing of a member's user id with the display line built by ToString.
        /// </summary>
        public struct Member
        {
            public readonly int MemberId;
            public readonly string Info;

            public Member(int memberId, string info)
            {
                MemberId = memberId;
                Info = info;
            }
        }
    }
}
