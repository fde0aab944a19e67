/*
 * Keeps a user's technology levels and unfinished research jobs, and turns finished research into
 * stat bonuses and power changes. Levels are kept in a dictionary keyed by technology id. Research
 * objects stay in a list while they run, and after completion until they are applied. Starting
 * research validates the request, creates a Research, puts it in a slot of the active planet's
 * research building, starts its timeline and removes the resources. The timeline then calls
 * OnResearchDone, which applies the upgrade unless manual application is required. The constructor
 * restores levels and their bonuses; stored researches come in later through LoadResearch, and
 * slot contents through PrepareSlots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Technologies
{
    public class TechnologiesModule : BaseUserModule
    {
        /// <summary>
        /// Holds one TechnologyParams per technology id, the one for the user's current level.
        /// Capacity is the number of technologies in game parameters, or zero when none are
        /// defined.
        /// </summary>
        private readonly Dictionary<string, TechnologyParams> _technologies = new Dictionary<string, TechnologyParams>(GameParams.Instance.Technologies != null ? GameParams.Instance.Technologies.Count : 0);
        /// <summary>
        /// Count of research starts. It is stored through ToInfo, raised in StartResearch and
        /// passed to the resource-usage warning.
        /// </summary>
        private ushort _researchIndex;

        public IEnumerable<TechnologyParams> Technologies => _technologies.Values;
        /// <summary>
        /// Researches that are not yet applied. An entry leaves this list when it is applied or
        /// cancelled.
        /// </summary>
        public List<Research> Researches { get; private set; }

        public Research ActiveResearch => Researches.FirstOrDefault(research => research.IsActive);

        public Research CompletedResearch => Researches.FirstOrDefault(research => research.IsComplete);

        /// <summary>
        /// Level of the first technology that carries an espionage boost, or 0 when none does.
        /// </summary>
        public int EspionageLevel
        {
            get
            {
                var espionageTech = FirstTechnologyBy(BoostTypes.EspionageBoost);
                return espionageTech?.Level ?? 0;
            }
        }

        public TechnologiesModule(User user, UserInfo userInfo) : base(user, userInfo)
        {
            // Each stored level's params are looked up, their bonuses applied, and power added for
            // every level from 1 up to the stored one, since the previous level is passed as 0.
            // Example: stored level 3 adds power for levels 1, 2 and 3.
            if (userInfo.TechnologiesModule.Technologies != null)
            {
                foreach (var technology in userInfo.TechnologiesModule.Technologies)
                {
                    var newTech = GameParams.Instance.GetTechnology(technology.Id, technology.Level);
                    _technologies.Add(newTech.Id, newTech);

                    ApplyNew(newTech);
                    ChangePower(newTech, 0);
                }
            }

            _researchIndex = userInfo.TechnologiesModule.ResearchIndex;
            // Starts empty; stored researches are added through LoadResearch.
            Researches = new List<Research>();
        }

        /// <summary>
        /// Restores the slot contents of the research building on the given user's active planet;
        /// slot entries without an action entity are skipped.
        /// </summary>
        public void PrepareSlots(User user, UserInfo userInfo)
        {
            if (userInfo.TechnologiesModule.SlotsInfo != null && userInfo.TechnologiesModule.SlotsInfo.Count > 0)
            {
                foreach (var technologySlotInfo in userInfo.TechnologiesModule.SlotsInfo)
                {
                    if (technologySlotInfo.ActionEntity == null)
                        continue;

                    user.Planets.Planet.ResearchesBuilding.LoadSlotInfo(technologySlotInfo);
                }
            }
        }

        /// <summary>
        /// Technology levels are always written. Slot data and the research index are written only
        /// while at least one research exists; otherwise those fields keep what userInfo already
        /// held.
        /// </summary>
        public override void ToInfo(UserInfo userInfo)
        {
            if (userInfo == null) return;

            userInfo.TechnologiesModule.Technologies = ToTechnologyInfo();

            if (HasResearch())
            {
                userInfo.TechnologiesModule.SlotsInfo = _user.Planets.Planet.ResearchesBuilding.GetSlotsInfo().ToArray();
                userInfo.TechnologiesModule.ResearchIndex = _researchIndex;
            }
        }

        public List<TechnologyInfo> ToTechnologyInfo()
        {
            var techInfos = new List<TechnologyInfo>(_technologies.Count);
            foreach (var tech in _technologies)
            {
                techInfos.Add(tech.Value.ToInfo());
            }
            return techInfos;
        }

        public List<EntityInfo> GetEntitiesInfo()
        {
            var techInfos = new List<EntityInfo>(_technologies.Count);
            // Each technology becomes its id plus its level cast to byte.
            techInfos.AddRange(_technologies.Values.Select(t => new EntityInfo { Id = t.Id, Value = (byte)t.Level }));
            return techInfos;
        }

        public TechnologyParams FindTechnology(string id)
        {
            return _technologies.GetValueOrDefault(id);
        }
        public TechnologyParams FirstTechnologyBy(BoostTypes type)
        {
            // When several technologies carry the same boost type, the first one in dictionary
            // enumeration order is returned.
            return _technologies.Values.FirstOrDefault(technology => technology.TechBoosts.ContainsKey(type));
        }

        public int GetTechnologyLevel(string id)
        {
            var technology = FindTechnology(id);
            return technology == null ? 0 : technology.Level;
        }

        public int GetTechnologyLevelBy(BoostTypes type)
        {
            var technology = FirstTechnologyBy(type);
            return technology == null ? 0 : technology.Level;
        }

		public bool HasTechnologyWithValue(BoostTypes type, object value)
		{
			// Uses object.Equals on the stored boost value, so a boxed value must match in type as
			// well as value: an int 5 does not equal a double 5.0.
			return _technologies.Values.Any(t => t.TechBoosts.ContainsKey(type) && t.TechBoosts[type].Equals(value));
		}

        public TechnologyParams NextTechnology(string id)
        {
            // For a technology not yet researched the current level is 0, so this asks for level
            // 1.
            return GameParams.Instance.GetTechnology(id, GetTechnologyLevel(id) + 1);
        }

        public Research GetResearch(string id)
        {
            return Researches.FirstOrDefault(research => research.Params.Id == id);
        }

        public Research GetResearch(int timelineId)
        {
            return Researches.FirstOrDefault(research => research.TimelineId == timelineId);
        }

        public bool HasActiveResearch()
        {
            // Tests the timeline's IsActive, while ActiveResearch tests the research's own
            // IsActive.
            return Researches.Any(research => research.Timeline.IsActive);
        }

        public bool HasCompletedResearch()
        {
            return Researches.Any(research => research.IsComplete);
        }

        public bool HasResearch()
        {
            return Researches.Any();
        }

        /// <summary>
        /// After the CanStartResearch checks pass, resolves params for the next level: 1 when the
        /// technology is unknown, otherwise current level plus 1. Fails with Research_ParamsNull
        /// when that level is not defined, for example past the last level.
        /// </summary>
        public DataResult<TechnologyParams> ValidateStartResearch(UserPlanet planet, string id)
        {
            var canStartResult = CanStartResearch(planet, id);
            if (canStartResult.Failure) return canStartResult;

            var previousTech = FindTechnology(id);
            var level = previousTech == null ? 1 : previousTech.Level + 1;

            var techParams = GameParams.Instance.GetTechnology(id, level);
            if (techParams == null) return ErrorCode.Research_ParamsNull;

            return techParams;
        }

        /// <summary>
        /// Checks run in this order and the first failure is returned: planet given, no listed
        /// research with this id, at least one free slot, no tech-developer building under
        /// construction on the user's active planet, slot time limit, then prerequisites.
        /// </summary>
        public VoidResult CanStartResearch(UserPlanet planet, string id)
        {
            if (planet == null) return ErrorCode.ParameterNotProvided;

            if (Researches.Any(research => research.Params.Id == id))
            {
                return ErrorCode.Research_AlreadyInProgress;
            }

            if (planet.ResearchesBuilding.Slots.All(s => !s.IsFree))
            {
                return ErrorCode.Research_NoFreeSlots;
            }

            if (_user.Planets.Planet.BuildingsModule.GetConstructionsInProgress().Any(c => c.Params.Specialization == BuildingParams.SpecializationType.TechDeveloper))
            {
                return ErrorCode.Research_BuildingUnderConstruction;
            }

            var previousTech = FindTechnology(id);
            var level = previousTech == null ? 1 : previousTech.Level + 1;

            var techParams = GameParams.Instance.GetTechnology(id, level);
            // The time-limit check runs only when params for the next level exist.
            if (techParams != null && planet.ResearchesBuilding.NewActionEntityMaxTimeLimit <= 0)
            {
                return ErrorCode.Research_BuffSlotExpiresSooner;
            }


            return planet.ValidatePrerequisites(techParams, 1);
        }

        /// <summary>
        /// Adds the research to the list before it is attached or started. OnResearchDone is handed
        /// over so the timeline can report completion back here.
        /// </summary>
        private Research CreateResearch(PlanetId planetId, TechnologyParams techParams)
        {
            var research = new Research(planetId, techParams, OnResearchDone, _user.Timelines);
            Researches.Add(research);
            return research;
        }

        public Research LoadResearch(ResearchInfo researchInfo)
        {
            var research = new Research(researchInfo, OnResearchDone, _user.Timelines);
            Researches.Add(research);
            return research;
        }

        /// <summary>
        /// Steps: validate, create and list the research, attach it to a slot, start its timeline,
        /// remove resources, count the start, then send warnings.
        /// </summary>
        public VoidResult StartResearch(string id)
        {
            var activePlanet = _user.Planets.Planet;

            var research = ValidateStartResearch(activePlanet, id);
            if (research.Failure)
                return research;

            TechnologyParams techParams = research.Data;

            Research newResearch = CreateResearch(activePlanet.Id, techParams);

            ErrorCode attachResult = activePlanet.ResearchesBuilding.AddActionEntityToSlot(newResearch);
            if (attachResult != ErrorCode.None)
                return attachResult;

            // Duration in seconds is computed by the planet from the tech params; the timeline is
            // started with the Tech speed-up type.
            float duration = activePlanet.CalculateDuration(techParams);

            newResearch.Start(TimeSpan.FromSeconds(duration), SpeedUpParams.Sufs.Tech);

            activePlanet.RemoveResources(techParams.Resources, RemoveResourcesReason.ResearchStart);

            // Raised only after a successful start, and before the warning reads it.
            _researchIndex++;
            _user.Context.UserWarnings.OnResearchResourceUsage(_user, newResearch, _researchIndex, false);
            _user.Context.LocalMapWarnings.OnResearchStart(_user, newResearch);

            return ErrorCode.None;
        }

        /// <summary>
        /// Only checks that a research with this id is listed and that an active planet exists;
        /// nothing is changed.
        /// </summary>
        public ErrorCode CanCancelResearch(string id)
        {
            var research = GetResearch(id);

            if (research == null)
                return ErrorCode.Research_Null;

            var activePlanet = _user.Planets.Planet;
            if (activePlanet == null)
                return ErrorCode.Galaxy_PlanetNull;

            return ErrorCode.None;
        }

        /// <summary>
        /// Relies on CanCancelResearch having passed. Stops the timeline, removes the research from
        /// the list and from its slot, and gives back the full resource cost of that level.
        /// </summary>
        public ErrorCode CancelResearch(string id)
        {
            var researchToCancel = GetResearch(id);
            var activePlanet = _user.Planets.Planet;

            researchToCancel.Stop();
            Researches.Remove(researchToCancel);
            activePlanet.ResearchesBuilding.RemoveEntity(researchToCancel);

            activePlanet.AddResources(researchToCancel.Params.Resources, AddResourcesReason.ResearchCancel);

            // This warning gets the number of remaining researches cast to byte, where
            // StartResearch passes the start index.
            _user.Context.UserWarnings.OnResearchResourceUsage(_user, researchToCancel, (byte)Researches.Count, true);
            _user.Context.LocalMapWarnings.OnResearchCancel(_user, researchToCancel);

            return ErrorCode.None;
        }

        #region ApplyCompletedResearch

        /// <summary>
        /// Timeline completion callback. The completion warning is always sent. Unless game
        /// parameters require manual application, the research is applied at once; otherwise it
        /// stays listed as complete until ApplyCompletedResearches runs.
        /// </summary>
        private void OnResearchDone(Research research)
        {
            _user.Context.LocalMapWarnings.OnResearchComplete(_user, research);

            if (!GameParams.Instance.RequireResearchManualApplication)
            {
                ApplyCompletedResearch(research);
            }
        }

        public VoidResult ApplyCompletedResearches()
        {
            if (!Researches.Any())
                return ErrorCode.None;

            // ToList takes a snapshot, because ApplyCompletedResearch removes items from
            // Researches while the loop runs.
            var completedResearches = Researches.Where(up => up.IsComplete).ToList();

            foreach (var research in completedResearches)
            {
                // Per-item applied warnings are suppressed here, so one combined warning covers
                // the whole batch below.
                ApplyCompletedResearch(research, false);
            }

            _user.Context.LocalMapWarnings.OnResearchesApplied(_user, completedResearches);

            return ErrorCode.None;
        }

        /// <summary>
        /// The IsApplied check turns a second call for the same research into a no-op. Otherwise it
        /// upgrades the level, sends the unlock warning, drops the research from the list and marks
        /// it applied.
        /// </summary>
        private void ApplyCompletedResearch(Research research, bool singleCompletion = true)
        {
            if (research.IsApplied)
            {
                return;
            }

            UpgradeTechnology(research.Params);
            _user.Context.UserWarnings.OnUnitUnlocked(_user.Planets.Planet, research.Params);

            Researches.Remove(research);
            research.SetApplied();

            if (singleCompletion)
            {
                _user.Context.LocalMapWarnings.OnResearchesApplied(_user, new Research[] { research });
            }
        }

        /// <summary>
        /// On a level-up the old level's bonuses are removed before the new params are stored and
        /// applied, so only the current level's bonuses stay in effect. Power is then added for
        /// each level above the old one. Example: level 2 to 3 removes the level-2 bonuses, adds
        /// the level-3 ones and adds power for level 3 only. A new technology uses 0 as its base,
        /// so every level from 1 counts.
        /// </summary>
        private void UpgradeTechnology(TechnologyParams newTech)
        {
            if (newTech == null) return;

            TechnologyParams previousTech;
            int level;
            if (_technologies.TryGetValue(newTech.Id, out previousTech)) //level up
            {
                RemovePrevious(previousTech);
                _technologies[previousTech.Id] = newTech;
                level = previousTech.Level;
            }
            else
            {
                _technologies.Add(newTech.Id, newTech);
                level = 0;
            }
            ApplyNew(newTech);
            ChangePower(newTech, level);
        }

        #endregion

        #region Instant research

        /// <summary>
        /// Finds the research by timeline id, then validates it by its Id.
        /// </summary>
        public VoidResult ValidateInstantResearch(int timelineId)
        {
            var research = GetResearch(timelineId);

            if (research == null) return ErrorCode.Research_Null;

            return ValidateInstantResearch(research.Id);
        }

        public VoidResult ValidateInstantResearch(string techId)
        {
            // The target level is the current level plus 1. It must lie between 1 and the number
            // of levels defined for this technology. Example: 5 defined levels at current level 5
            // gives 6, which yields Research_InvalidLevel.
            var level = GetTechnologyLevel(techId) + 1;

            var maxLvl = GameParams.Instance.Technologies[techId].Keys.Count;

            if (level <= 0 || level > maxLvl)
                return VoidResult.CreateFailedValidation(ErrorCode.Research_InvalidLevel);

            var techParams = GameParams.Instance.GetTechnology(techId, level);
            if (techParams == null)
                return VoidResult.CreateFailedValidation(ErrorCode.Params_Null, $"Tech Id: {techId}");

            string sufType = SpeedUpParams.Sufs.Tech.ToString();
            var researchId = techParams.Id;
            var research = GetResearch(researchId);

            // A listed research is priced by its remaining seconds through speed-up pricing;
            // otherwise the instant cost is built from the full time and resources of that level.
            uint cost = research != null
                ? _user.Timelines.CalculateSpeedUpCost((float)research.Timeline.RemainingTime.TotalSeconds, sufType)
                : _user.Timelines.CalculateInstantCost(techParams.Time, sufType, techParams.Resources);

            // Fails only when the user lacks the premium amount.
            return _user.PremiumModule.Has(cost) ? ErrorCode.None : VoidResult.CreateFailedValidation(ErrorCode.Premium_NotEnough);
        }

        /// <summary>
        /// Same level checks as ValidateInstantResearch, but failures are built with CreateFailed
        /// instead of CreateFailedValidation; then runs a paid instant completion.
        /// </summary>
        public VoidResult InstantResearch(string techId)
        {
            var level = GetTechnologyLevel(techId) + 1;

            var maxLvl = GameParams.Instance.Technologies[techId].Keys.Count;

            if (level <= 0 || level > maxLvl)
                return VoidResult.CreateFailed(ErrorCode.Research_InvalidLevel);

            var techParams = GameParams.Instance.GetTechnology(techId, level);
            if (techParams == null)
                return VoidResult.CreateFailed(ErrorCode.Params_Null, $"Tech Id: {techId}");

            return InstantResearch(techParams, false);
        }

        /// <summary>
        /// Reuses the listed research for this id, or creates one on the active planet without a
        /// slot or a started timeline. isNew chooses instant pricing over speed-up pricing; free
        /// skips payment.
        /// </summary>
        public VoidResult InstantResearch(TechnologyParams techParams, bool free)
        {
            Research research;
            bool isNew;

            var researchId = techParams.Id;
            research = GetResearch(researchId);

            if (research == null)
            {
                isNew = true;
                research = CreateResearch(_user.Planets.Planet.Id, techParams);
            }
            else
            {
                isNew = false;
            }

            return InstantResearch(research, isNew, techParams, free);
        }

        public VoidResult InstantResearch(int timelineId)
        {
            Research research;
            research = GetResearch(timelineId);

            if (research == null)
            {
                return ErrorCode.Research_Null;
            }

            // Only already-listed researches reach this path, so speed-up pricing is used and
            // techParams is not read.
            return InstantResearch(research, isNew: false, techParams: null, free: false);
        }

        /// <summary>
        /// When not free, premium is spent and the seconds saved are reported. Completion and
        /// application then happen right away, whatever the manual-application setting. If
        /// completion already applied the research through OnResearchDone, the IsApplied check
        /// makes the second call return early.
        /// </summary>
        private VoidResult InstantResearch(Research research, bool isNew, TechnologyParams techParams, bool free)
        {
            if (!free)
            {
                string sufType = SpeedUpParams.Sufs.Tech.ToString();
                uint cost = isNew
                    ? _user.Timelines.CalculateInstantCost(techParams.Time, sufType, techParams.Resources)
                    : _user.Timelines.CalculateSpeedUpCost((float)research.Timeline.RemainingTime.TotalSeconds, sufType);
                _user.PremiumModule.Spend(cost);

                // The cast drops fractional seconds.
                uint speedUpTime = (uint)research.Timeline.RemainingTime.TotalSeconds;
                _user.Context.UserWarnings.OnResearchPremiumUsage(_user, research, cost, speedUpTime);
            }

            research.InstantComplete();
            ApplyCompletedResearch(research);
            return VoidResult.CreateSuccess();
        }

        #endregion

        public bool IsFleetEspionageLevelReached()
        {
            var espionageTech = FirstTechnologyBy(BoostTypes.EspionageBoost);
            if (espionageTech == null) return false;

            // With no espionage technology this returns false before the level is compared with
            // the configured requirement.
            return espionageTech.Level >= GameParams.Instance.FleetEspionageTechLevelRequirement;
        }

        #region Power Change

        private void ApplyNew(TechnologyParams newTechnology)
        {
            AddBonus(newTechnology, true);
        }

        /// <summary>
        /// Walks every level between the previous and the new one and adds or subtracts that
        /// level's resources from power, then notifies with the power read before the change.
        /// Example: previous 1, new 3 raises power for levels 2 and 3. Equal levels run no loop,
        /// but the notification is still sent.
        /// </summary>
        private void ChangePower(TechnologyParams newTechnology, int previousLevel)
        {
            long userPower = _user.Power;
            if ((newTechnology.Level - previousLevel) >= 0)
            {
                for (int i = previousLevel + 1; i <= newTechnology.Level; i++)
                {
                    _user.OnTechPowerIncrease(GameParams.Instance.GetTechnology(newTechnology.Id, i).Resources);
                }
            }
            else if ((newTechnology.Level - previousLevel) < 0)
            {
                for (int i = newTechnology.Level + 1; i <= previousLevel; i++)
                {
                    _user.OnPowerDecrease(GameParams.Instance.GetTechnology(newTechnology.Id, i).Resources);
                }
            }
            _user.NotifyPowerChanged(userPower);
        }

        private void RemovePrevious(TechnologyParams previousTechnology)
        {
            AddBonus(previousTechnology, false);
        }

        /// <summary>
        /// Boost values are read through ToString and double.TryParse; values that fail to parse
        /// are skipped. Removal negates each value, so applying and then removing the same params
        /// cancels out. With no Affected entries a bonus is added once under the empty key;
        /// otherwise once per affected entry. The power-change notification is sent only on the
        /// Affected path, because the other path returns early.
        /// </summary>
        private void AddBonus(TechnologyParams technology, bool increase)
        {
            long userPower = _user.Power;

            if (technology == null) return;

            if (technology.Affected == null || technology.Affected.Count == 0)
            {
                foreach (KeyValuePair<BoostTypes, object> boost in technology.TechBoosts)
                {
                    double value;
                    if (!double.TryParse(boost.Value.ToString(), out value)) continue;
                    if (!increase) value = -value;
                    _user.Bonuses.AddBonus(boost.Key, string.Empty, (decimal)value);
                }
                return;
            }

            foreach (string affected in technology.Affected)
            {
                foreach (KeyValuePair<BoostTypes, object> boost in technology.TechBoosts)
                {
                    double value;
                    if (!double.TryParse(boost.Value.ToString(), out value)) continue;
                    if (!increase) value = -value;
                    _user.Bonuses.AddBonus(boost.Key, affected, (decimal)value);
                }
            }
            _user.NotifyPowerChanged(userPower);
        }

        #endregion

        /// <summary>
        /// Reads the science boost of the user's active planet.
        /// </summary>
        public double GetTotalScienceBoost()
        {
            return _user.Planets.Planet.ScienceBoost;
        }

    }
}
