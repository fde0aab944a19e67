/*
 * Lists the grade states of an item icon with count, from NoGrade (the default) to Epic, under the
 * single group named in Managers.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_Prefab_ItemIconWithCount
    {
        public enum Managers
        {
            SM_Grades
        }
        
        public enum SM_Grades
        {
            NoGrade,
            Common,
            Rare,
            Epic
        }
    }
}
