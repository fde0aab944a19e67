namespace SA.Shared.Logic.Parameters.GameParameters
{
	using Modules.UserLogic;
	using Storable.Planet;
	using Storable.UserLogic;

	/// <summary>
	/// Modificator for IConvertable
	/// </summary>
	public class ItemParams : System.IComparable
	{
		public ItemParams()
		{
		}

		public enum ItemType
		{
			/// <summary>
			/// Unknown
			/// </summary>
			Unknown,

			/// <summary>
			/// Adds investigation power
			/// </summary>
			Investigation,

			/// <summary>
			/// Adds battle power
			/// </summary>
			Battle,

			/// <summary>
			/// Add resources
			/// </summary>
			Resource,

			/// <summary>
			/// Reduces time
			/// </summary>
			TimeReduce,

			/// <summary>
			/// Добавляет драгоценный камень
			/// </summary>
			Premium,

			/// <summary>
			/// Устанавливает буст
			/// </summary>
			Buff,

			/// <summary>
			/// Сундук
			/// </summary>
			Chest,

			/// <summary>
			/// UniqueItem of teleport
			/// </summary>
			Teleport,

			/// <summary>
			/// Reward при атаке боссов например
			/// </summary>
			Reward,

			/// <summary>
			/// Смена ника
			/// </summary>
			NicknameChange,
			Armour,
			Base,
			Blocker,
			Boost,
			BoostWithEffects,
			Booster,
			Colonization,
			Consume,
			Credits,
			GasBalloon,
			GasChest,
			ImportantPack,
			Jackpot,
			Kit,
			Locator,
			Marketing,
			Miscellaneous,
			Movement,
			OreChest,
			Part,
			Pocket,
			QuickConstructStarter,
			ScheduleTask,
			Slot,
			Statue,
			Task,
			Token,
		}

		public enum UniqueItem
		{
			None,
			Teleport,
			NicknameToken
		}

		public enum CurrencyType
		{
			Premium,
			Real
		}

		public string Id { get; set; }
		public ItemType Type { get; set; }
		public bool AutoApply { get; set; }
		public bool AutoApplyItems { get; set; }

		/// <summary>
		/// Количество ресурсов
		/// </summary>
		public Resources Resources { get; set; }

		/// <summary>
		/// Тип баффа типа BOOST_DATA
		/// </summary>
		public BoostTypes BuffType { get; set; }

		/// <summary>
		/// Продолжительность баффа
		/// </summary>
		public int BuffDuration { get; set; }

		public bool IsBoost => BuffDuration > 0;

		/// <summary>
		/// Состав сундука, в случае типа ITEM_TYPE_CHEST_DATA
		/// </summary>
		public string[] Items { get; set; }

		/// <summary>
		/// Состав корабля
		/// </summary>
		public UnitInfo[] Units { get; set; }

		public string Icon { get; set; }

		/// <summary>
		/// Выделяется ли зеленым шрифтом или нет
		/// </summary>
		public bool Accumulative { get; set; }

		/// <summary>
		/// Показатель на сколько данный предмет увеличивает параметры
		/// Параметр может быть как указан в игре (например сколько минут ускоряет),
		/// так и вычислен как процент от текущих параметров пользователя,
		/// если например предмет добавляет ему боевую или исследовательскую мощность
		/// </summary>
		public float Quantity { get; set; }

		/// <summary>
		/// На что влияет (например, на что тратит ресурсы)
		/// </summary>
		public string Affected { get; set; }

		/// <summary>
		/// В каких единицах измерения указано значение сокращения времени
		/// </summary>
		public MeasureType MeasureType { get; set; }
		public ItemGrade ItemGrade { get; set; }

		/// <summary>
		/// Цена
		/// </summary>
		public uint Cost { get; set; }

		/// <summary>
		/// Требумое строение на требуемом уровню для того чтобы предмет был доступен в магазине
		/// </summary>
		public string RequirementId { get; set; }

		public int RequirementLevel { get; set; } = 0;

		/// <summary>
		/// Порядок показа
		/// </summary>
		public int SortOrder { get; set; }

		/// <summary>
		/// Определяет какой тип ускоренника следующий: ускорение зданий, исследований или общий буст
		/// </summary>
		public SpeedUpParams.Sufs SpeedUpType { get; set; }

		public CurrencyType Currency { get; set; }

		public bool IsShopItem { get; set; }

		/// <summary>
		/// userPower is not used; the total is Cost times count, cast to uint, so a large count can
		/// wrap around. For example, Cost 50 and count 3 gives 150.
		/// </summary>
		public uint CalculateTotalCost(int count, float userPower)
		{
			if (count <= 0)
			{
				return 0;
			}

			var itemCost = (uint)(Cost * count);

			return itemCost;
		}

		/// <inheritdoc />
		public int CompareTo(object obj)
		{
			var item = obj as ItemParams;

			if (item != null)
			{
				return CompareTo(item);
			}

			return -1;
		}

		/// <summary>
		/// Compare the item by cost
		/// </summary>
		private int CompareTo(ItemParams otherItemParams)
		{
			return Cost.CompareTo(otherItemParams.Cost);
		}
	}
}
