/*
 * Base for user entities that run on a timeline and take their level data from prerequisite
 * parameters. The generic subclass adds conversion to a typed info record. Level and Id both read
 * PrerequisitesParams, and neighbouring levels are looked up in GameParams by that id.
 */
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
	public abstract class ActionEntity<TInfo> : ActionEntity where TInfo : ActionEntityInfo
	{
		public abstract TInfo ToInfo();

		protected ActionEntity(IUserTimelineController timelineController, TimelineEntityInfo timelineEntityInfo)
			: base(timelineController, timelineEntityInfo)
		{
		}
	}

	public abstract class ActionEntity : TimelineEntity, IBoostableEntity
	{
		public abstract BoostableEntityType BoostableType { get; }
		public abstract PrerequisitesParams PrerequisitesParams { get; }

		protected ActionEntity(IUserTimelineController timelineController, TimelineEntityInfo timelineEntityInfo)
			: base(timelineController, timelineEntityInfo)
		{
		}

		public int Level => PrerequisitesParams.Level;

		/// <summary>
		/// Looked up again on every access, from GameParams, by this entity's id and the level one
		/// above. EntityParamsPrevious does the same for the level one below.
		/// </summary>
		public PrerequisitesParams EntityParamsNext =>
			GameParams.Instance.GetEntity(PrerequisitesParams.Id, Level + 1);

		public PrerequisitesParams EntityParamsPrevious =>
			GameParams.Instance.GetEntity(PrerequisitesParams.Id, Level - 1);

		public override string TimelineName => Id;

		public string Id => PrerequisitesParams.Id;
	}
}
