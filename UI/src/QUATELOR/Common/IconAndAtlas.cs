using Core.Resources.Atlases;

namespace QUATELOR.Common
{
    /// <summary>
    /// A sprite name together with the atlas that holds it.
    /// </summary>
    public class IconAndAtlas
    {
        public string IconName;
        public AtlasProvider.Atlases Atlas;

        public IconAndAtlas(string iconName, AtlasProvider.Atlases atlas)
        {
            IconName = iconName;
            Atlas = atlas;
        }
    }
}
