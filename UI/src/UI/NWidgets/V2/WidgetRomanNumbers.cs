/*
 * Turns a number into a row of up to four numeral sprites laid out by a table. Setup(int) first
 * records, in a bool array, which slots it fills, using Set to mark each slot and give it an image
 * name from left to right. It then sets every slot's active state and lays out the table again.
 * Setup(Color) tints all the sprites, and Setup(int, Color) runs the number step and then the
 * color step. The sprite array and the table wrapper are both assigned in the inspector.
 */
namespace UI.NWidgets.V2 {
    using QUATELOR.Widgets.Tables;
    using UnityEngine;

    /// <summary>
    /// Shows 1 to 15 as Roman numerals built from up to four I, V and X sprites.
    /// </summary>
    public class WidgetRomanNumbers : MonoBehaviour {
        /// <summary>
        /// Used only to pick which of three sprite image names Set writes.
        /// </summary>
        private enum RomanNumeral {
            I,
            V,
            X
        }

        /// <summary>
        /// Its RefreshWithTable is called at the end of every Setup(int), after each sprite's
        /// active state has been set.
        /// </summary>
        [SerializeField] private NTableWrapper _tableWrapper;
        /// <summary>
        /// Four sprites are needed because 8 (VIII) and 13 (XIII) each use four.
        /// </summary>
        [Header("Requires 4 sprites!")]
        [SerializeField] private UISprite[] _numberSprites = new UISprite[4];

        /// <summary>
        /// Every slot is tinted, hidden ones included, so a sprite that a later Setup(int) shows
        /// already has the last color given.
        /// </summary>
        public void Setup(Color color) {
            foreach (var sprite in _numberSprites) {
                sprite.color = color;
            }
        }

        /// <summary>
        /// The number step changes only sprite names, active states and sizes, not colors, so
        /// running the color step second doesn't undo anything.
        /// </summary>
        public void Setup(int number, Color color) {
            Setup(number);
            Setup(color);
        }

        /// <summary>
        /// Any number outside 1–15 matches no case, so every sprite is hidden.
        /// </summary>
        public void Setup(int number) {
            // A fresh array starts all false, so sprites left over from a longer earlier number
            // get hidden, e.g. 8 followed by 5 hides slots 1–3.
            var isSpriteActive = new bool[_numberSprites.Length];
            switch (number) {
                case 1:
                    Set(0, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 2:
                    Set(0, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 3:
                    Set(0, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 4:
                    Set(0, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.V, _numberSprites, isSpriteActive);
                    break;
                case 5:
                    Set(0, RomanNumeral.V, _numberSprites, isSpriteActive);
                    break;
                case 6:
                    Set(0, RomanNumeral.V, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 7:
                    Set(0, RomanNumeral.V, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 8:
                    Set(0, RomanNumeral.V, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(3, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 9:
                    Set(0, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.X, _numberSprites, isSpriteActive);
                    break;
                case 10:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    break;
                case 11:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 12:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;
                case 13:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(3, RomanNumeral.I, _numberSprites, isSpriteActive);
                    break;

                case 14:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.I, _numberSprites, isSpriteActive);
                    Set(2, RomanNumeral.V, _numberSprites, isSpriteActive);
                    break;
                case 15:
                    Set(0, RomanNumeral.X, _numberSprites, isSpriteActive);
                    Set(1, RomanNumeral.V, _numberSprites, isSpriteActive);
                    break;
            }

            // The loop covers every slot, not only the ones filled above, so each sprite's active
            // state is set again on every call.
            for (var i = 0; i < _numberSprites.Length; i++) {
                var active = isSpriteActive[i];
                var sprite = _numberSprites[i];

                sprite.cachedGameObject.SetActive(active);
                if (active) {
                    // Resizes the sprite to its current image, since the sprite name may have just
                    // changed.
                    sprite.MakePixelPerfect();
                }
            }

            // The table is laid out again because the number of active sprites may have changed.
            _tableWrapper.RefreshWithTable();
        }

        /// <summary>
        /// The index must fit both arrays. The highest index used is 3 (for 8 and 13), so four
        /// sprites are enough.
        /// </summary>
        private void Set(int index, RomanNumeral numeral, UISprite[] sprites, bool[] isSpriteActive) {
            isSpriteActive[index] = true;
            switch (numeral) {
                case RomanNumeral.I:
                    sprites[index].spriteName = "common_numeric_I_D";
                    break;
                case RomanNumeral.V:
                    sprites[index].spriteName = "common_numeric_V_D";
                    break;
                case RomanNumeral.X:
                    sprites[index].spriteName = "common_numeric_X_D";
                    break;
                // With only three enum members, this is reached only when a value outside I, V and
                // X is cast to the enum.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(numeral), numeral, null);
            }
        }
    }
}
