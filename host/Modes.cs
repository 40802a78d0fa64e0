using UnityEngine;
using ZenriVik;

namespace Host
{
    /// <summary>
    /// What a level's scene holds for its game mode besides the bread: the cheese slices of a hunt, ...
    /// </summary>
    public static class Modes
    {
        public static void BuildLevelContents(GameObject levelObject, Level level, LTGameMode mode)
        {
            switch (mode)
            {
                case LTGameMode.CheeseHunt:
                    BuildCheeseHunt(levelObject, level);
                    break;
            }
        }

        /// <summary>
        /// The cracker bread's integrity on its root body, and five cheese slices lying about to be stuck to it.
        /// </summary>
        private static void BuildCheeseHunt(GameObject levelObject, Level level)
        {
            var root = level.Bread.rootRb.gameObject;
            var body = root.GetComponent<BreadBody>() ?? Boot.Add<BreadBody>(root);
            body.Controller = level.Bread;
            Boot.Add<CrackerbreadDamage>(root);
            var cheese = Boot.Child(levelObject, "Cheese");
            for (int i = 0; i < 5; i++)
            {
                var slice = Boot.Child(cheese, "Cheese Slice " + i);
                slice.transform.position = new Vector3(2f * i - 4f, 0.5f, 3f);
                Boot.Add<Rigidbody>(slice);
                Boot.Add<BoxCollider>(slice);
                Boot.Add<StickyCheeseSlice>(slice);
            }
        }
    }
}
