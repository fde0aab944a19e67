/*
 * Provides the command base. CommandBase answers every hook with a permissive default (success, no
 * rollback, no warnings) and lets a command run either local first or remote first.
 * RemoteFirstCommand narrows this to remote first. EntityCmdBase routes Execute and Validate to
 * the user's planet and to EntityId.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using MessagePack;
using SA.Common.SharedProviders;

namespace SA.Shared.Logic.Commands.Common {
	public abstract class CommandBase : ICommand {
		public virtual bool IsRollbackSupported() {
			return false;
		}

		public virtual bool RestrictsDuplication() {
			return false;
		}

		public virtual bool IsErrorCodeWarning(ErrorCode originalCode) {
			return false;
		}

		public virtual bool IsErrorCodeIgnored(ErrorCode errorCode) {
			return false;
		}

		public virtual VoidResult Execute(User user) {
			return VoidResult.CreateSuccess();
		}

		public virtual VoidResult Validate(User user) {
			return VoidResult.CreateSuccess();
		}

		public virtual VoidResult Rollback(User user) {
			return VoidResult.CreateSuccess();
		}

		public virtual bool CanRejectForSync(User user) {
			return false;
		}

		[IgnoreMember]
		public virtual CommandExecutionType ExecutionType => CommandExecutionType.LocalFirst | CommandExecutionType.RemoteFirst;

		protected void LogInvalidArgs(User user) {
			// The whole command is serialized to JSON, so the log shows the rejected arguments.
			SharedLogs.Instance.LogError($"Attempt to use invalid args for user {user.Id}:{GetType().FullName}:{SharedJson.Serialize(this)}");
		}
	}

	public abstract class EntityCmdBase : RemoteFirstCommand {

		protected EntityCmdBase() { }

		protected abstract VoidResult Execute(User user, UserPlanet planet, String entityId);
		protected abstract VoidResult Validate(User user, UserPlanet planet);

		[MessagePack.Key(0)]
		public String EntityId { get; set; }

		public override VoidResult Execute(User user) {
			var result = base.Execute(user);
			if (result.Failure) {
				return result;
			}

			return Execute(user, user.Planets.Planet, EntityId);
		}

		/// <summary>
		/// Unlike Execute, Validate does not call the base first.
		/// </summary>
		public override VoidResult Validate(User user) {
			return Validate(user, user.Planets.Planet);
		}

		/// <summary>
		/// Adds running short of resources or premium to the warnings the base reports.
		/// </summary>
		public override bool IsErrorCodeWarning(ErrorCode originalCode) {
			var original = base.IsErrorCodeWarning(originalCode);
			if (!original) {
				switch (originalCode) {
					case ErrorCode.Resources_NotEnough:
					case ErrorCode.Premium_NotEnough:
						return true;
				}
			}
			return original;
		}

		/// <summary>
		/// Hashes by concrete type only, so every instance of one command type shares a hash code
		/// whatever its EntityId.
		/// </summary>
		public override Int32 GetHashCode() {
			return GetType().GetHashCode();
		}
	}

	public abstract class RemoteFirstCommand : CommandBase {
		[IgnoreMember]
		public override CommandExecutionType ExecutionType => CommandExecutionType.RemoteFirst;
	}
}
