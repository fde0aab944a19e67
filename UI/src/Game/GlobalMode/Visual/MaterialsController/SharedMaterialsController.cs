using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.GlobalMode.Visual.MaterialsController
{
    /// <summary>
    /// Менеджер материалов, задача которого сократить количество эмиссионного света видимых материалов.
    /// </summary>
    public class SharedMaterialsController : MonoBehaviour
    {
        [SerializeField]
        protected List<Material> OldSharedMaterial;
        [SerializeField]
        protected List<Material> NewSharedMaterial;
        [SerializeField]
        protected List<PositionalMaterial> PositionalMaterial;

        /// <summary>
        /// Looks up by x and layer, and matches y only when several entries share that x and layer.
        /// The match always uses the requested x.
        /// </summary>
        public UnityEngine.Material GetMaterial(int x, int y, int layerIndex)
        {

            //Проверяем список на пустоту
            if (PositionalMaterial == null)
            {
                PositionalMaterial = new List<PositionalMaterial>();
            }

            var matching = PositionalMaterial.FindAll(q => q.x == x);
            //если такой Х не нашли, то сразу возвращаем пустой результат
            if (matching.Count == 0)
            {
                return null;
            }


            matching = matching.FindAll(q => q.layerIndex == layerIndex);
            //ищем по слою
            switch (matching.Count)
            {
                case 1:
                    return matching[0].material;

                case 0:
                    return null;
            }

            var match = matching.Find(q => q.y == y);

            return match != null
                ? match.material
                : null;
        }

        /// <summary>
        /// Создать копию материала для приоисоединению в список 
        /// </summary>
        /// <param name="sharedMaterial">Оригинал, внедренный в префаб</param>
        /// <returns></returns>
        public Material GetMaterial(Material sharedMaterial)
        {
            if (OldSharedMaterial == null)
            {
                OldSharedMaterial = new List<Material>();
            }
            if (NewSharedMaterial == null)
            {
                NewSharedMaterial = new List<Material>();
            }
            //проверяем наличие данного материала в списке 
            if (OldSharedMaterial.Contains(sharedMaterial))
            {//если он есть, то просто возвращаем его
                return NewSharedMaterial[OldSharedMaterial.IndexOf(sharedMaterial)];
            }
            else
            {
                //если такого материала нет, добавляем его в список
                OldSharedMaterial.Add(sharedMaterial);
                NewSharedMaterial.Add(new Material(sharedMaterial));
                //и возвращаем материал с его копией
                return NewSharedMaterial[NewSharedMaterial.Count - 1];
            }
        }

        /// <summary>
        /// Always adds a new copy, even if an entry with the same keys already exists; GetMaterial
        /// then sees duplicates in the list.
        /// </summary>
        public Material AddMaterial(Material material, int x, int y, int layerIndex)
        {
            if (PositionalMaterial == null)
            {
                PositionalMaterial = new List<PositionalMaterial>();
            }
            PositionalMaterial.Add(new PositionalMaterial(material, x, y, layerIndex));
            return PositionalMaterial[PositionalMaterial.Count - 1].material;
        }
    }
}
