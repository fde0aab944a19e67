using UnityEngine;

namespace Game.GlobalMode.Visual.MaterialsController
{
    /// <summary>
    /// Радиальный материал для материалов, требующих привязки к координатам
    /// </summary>
    [System.Serializable]
    public class PositionalMaterial
    {
        /// <summary>
        /// Материал
        /// </summary>
        public Material material;
        /// <summary>
        /// Ключ 1: X-координата пользователя 
        /// </summary>
        public int x;
        /// <summary>
        /// Ключ 2: Y-координата пользователя 
        /// </summary>
        public int y;
        /// <summary>
        /// Ключ 3: слой объекта на пользователе
        /// </summary>
        public int z;
        /// <summary>
        /// Ключ 4: диапазоны сектров
        /// </summary>
        public int layerIndex;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="material">Материал</param>
        /// <param name="x">Ключ 1: X-координата пользователя </param>
        /// <param name="y">Ключ 2: Y-координата пользователя </param>
        /// <param name="layerIndex">Ключ 3: слой объекта на пользователе</param>
        public PositionalMaterial(Material material, int x, int y, int layerIndex)
        {
            // Stores a copy so later changes do not affect the source material. The z key is never
            // set here and stays 0.
            this.material = new Material(material);
            this.x = x;
            this.y = y;
            this.layerIndex = layerIndex;
        }
    }
}
