/*
 * Static helpers for NGUI widgets: sizing sprites from their atlas entries, repositioning grids
 * and tables up the hierarchy, and measuring label text through NGUIText's shared static state.
 * They also keep GameObject-to-index maps for wrapped lists, cache avatar textures per contact,
 * forward value animations to each widget's AnimatedData and reshape vertices for skew and radial
 * fill. The avatar helpers share two dictionaries on the owner, which InitializeIconOwner must
 * create before LoadIcon reads them. RadialCutSector maps a fill range onto one quadrant and
 * passes it to RadialCutValues, which moves quad corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Resources.Dynamic;
using DG.Tweening;
using QUATELOR.Widgets;
using UnityEngine;

namespace SA.ExtensionMethods
{
    public static class NGUIExtensionMethods
    {
        /// <summary>
        /// Sets the widget's size to the pixel size of the atlas sprite it shows; when the atlas
        /// has no such sprite the size is left unchanged.
        /// </summary>
        public static void SnapSpriteToContentSize(this UISprite s)
        {
            var sprite = s.GetAtlasSprite();

            if (sprite == null)
            {
                return;
            }

            s.width = sprite.width;
            s.height = sprite.height;
        }

        public static void SetSpriteAndSnapToContentSize(this UISprite s, string spriteName)
        {
            s.spriteName = spriteName;
            s.SnapSpriteToContentSize();
        }

        public static void SetSpriteResizeToHeightAndSnapWidthByAspect(this UISprite s, string spriteName, int height)
        {
            s.spriteName = spriteName;

            var sprite = s.GetAtlasSprite();

            if (sprite == null)
            {
                return;
            }

            // Width follows the sprite's proportions: a 200×100 sprite with height 50 gives aspect
            // 2 and width 100.
            var aspectRatio = (float)sprite.width / sprite.height;
            s.height = height;
            s.width = Mathf.RoundToInt(height * aspectRatio);
        }

        public static void SetSpriteResizeToMaxSizeAndSnapByAspect(this UISprite s, string spriteName, int maxSize)
        {
            s.spriteName = spriteName;

            var sprite = s.GetAtlasSprite();

            if (sprite == null)
            {
                return;
            }

            float aspectRatio;

            // The longer side gets maxSize and the shorter is scaled: a 300×150 sprite with
            // maxSize 60 becomes 60×30, while a square or taller sprite takes the else branch and
            // gets height maxSize.
            if (sprite.width > sprite.height)
            {
                aspectRatio = (float)sprite.height / sprite.width;

                s.width = maxSize;
                s.height = Mathf.RoundToInt(maxSize * aspectRatio);
            }
            else
            {
                aspectRatio = (float)sprite.width / sprite.height;

                s.height = maxSize;
                s.width = Mathf.RoundToInt(maxSize * aspectRatio);
            }
        }

        /// <summary>
        /// Only UITable and UIGrid are laid out; any other container is left untouched.
        /// </summary>
        public static void Reposition(this UIWidgetContainer wc)
        {
            if (wc is UITable)
            {
                ((UITable)wc).Reposition();
            }

            if (wc is UIGrid)
            {
                ((UIGrid)wc).Reposition();
            }
        }

        /// <summary>
        /// Lays out the container, then every ancestor with a UIWidgetContainer from the nearest
        /// parent up to the root, so outer layouts run after inner ones have changed.
        /// </summary>
        public static void RefreshThisAndParentContainers(this UIWidgetContainer container)
        {
            container.Reposition();

            var parentTransform = container.transform;

            while (parentTransform.parent != null)
            {
                parentTransform = parentTransform.parent;

                var handlePanel = parentTransform.GetComponent<UIWidgetContainer>();

                if (handlePanel != null)
                {
                    handlePanel.Reposition();
                }
            }
        }

        /// <summary>
        /// Both patterns are regular expressions: each Environment.NewLine sequence becomes a
        /// space, then runs of spaces collapse to one, so "a" + NewLine + NewLine + "b" becomes "a
        /// b". Line breaks in any other form stay.
        /// </summary>
        public static string ToOneString(this string originalString)
        {
            var newLineText = Environment.NewLine;
            var newString = System.Text.RegularExpressions.Regex.Replace(originalString, newLineText, " ");
            newString = System.Text.RegularExpressions.Regex.Replace(newString, "( )+", " ");
            return newString;
        }

        /// <summary>
        /// Loads the label's settings into NGUIText's static state and measures under them, so
        /// wrapping follows the label's width.
        /// </summary>
        public static Vector2 CalculateTextSize(this UILabel label, string text)
        {
            label.UpdateNGUIText();
            NGUIText.Update();
            return NGUIText.CalculatePrintedSize(text);
        }

        public static Vector2 CalculateOneLineSize(this UILabel label, string text, int fontSize = -1)
        {
            label.UpdateNGUIText();
            // A region this wide keeps the text from wrapping, so the size is that of one line.
            NGUIText.regionWidth = 1000000;

            // Only a positive fontSize overrides the label's own size, and it must be set before
            // NGUIText.Update.
            if (fontSize > 0)
            {
                NGUIText.fontSize = fontSize;
            }

            NGUIText.Update();
            return NGUIText.CalculatePrintedSize(text);
        }

        public static T GetComponentInParent<T>(this MonoBehaviour m, bool includeInactive)
            where T : Component
        {
            return GetComponentInParent<T>(m.transform, includeInactive);
        }

        public static T GetComponentInParent<T>(this Transform t, bool includeInactive) where T : Component
        {
            if (!includeInactive)
            {
                // Instance methods take precedence over extension methods, so this calls Unity's
                // own Transform.GetComponentInParent rather than this helper.
                return t.GetComponentInParent<T>();
            }

            // The manual walk starts at the parent, so unlike the branch above it skips t itself,
            // returning the nearest ancestor holding T, or null.
            var parentTransform = t;

            while (parentTransform.parent != null)
            {
                parentTransform = parentTransform.parent;

                var handlePanel = parentTransform.GetComponent<T>();

                if (handlePanel != null)
                {
                    return handlePanel;
                }
            }

            return null;
        }

        /// <summary>
        /// Calls onInitializeItem once per mapped GameObject with 0 as the middle argument and its
        /// real index last; a null callback makes this a no-op.
        /// </summary>
        public static void UpdateWrappedContent(this IWrapOwner owner, Dictionary<GameObject, int> goToRealIndexes, Action<GameObject, int, int> onInitializeItem)
        {
            if (onInitializeItem == null)
            {
                return;
            }

            foreach (var item in goToRealIndexes)
            {
                onInitializeItem(item.Key, 0, item.Value);
            }
        }

        public static void UpdateWrapperIndex(this IWrapOwner owner, int realIndex, Dictionary<GameObject, int> goToRealIndexes, Action<GameObject, int> onInitializeItem)
        {
            if (onInitializeItem == null)
            {
                return;
            }

            // Stops at the first GameObject mapped to realIndex, so the callback runs at most once
            // even if several share that index.
            foreach (var item in goToRealIndexes)
            {
                if (item.Value != realIndex)
                {
                    continue;
                }

                onInitializeItem(item.Key, item.Value);

                break;
            }
        }

        /// <summary>
        /// Inserts or updates go's entry; each GameObject holds one index, while several may share
        /// an index.
        /// </summary>
        public static void AddWrapperGoToIndex(this IWrapOwner owner, GameObject go, int realIndex, Dictionary<GameObject, int> goToRealIndexes)
        {
            if (goToRealIndexes.ContainsKey(go))
            {
                if (goToRealIndexes[go] == realIndex)
                {
                    return;
                }

                goToRealIndexes[go] = realIndex;
            }
            else
            {
                goToRealIndexes.Add(go, realIndex);
            }
        }
        
        /// <summary>
        /// A known contact is skipped; each new id is mapped to the same default avatar path, whose
        /// texture is loaded only if that path is not cached yet.
        /// </summary>
        public static void LoadIcon(this IUserAvatarsOwner owner, long contactId)
        {
            if (owner.TexturePathsByIds.ContainsKey(contactId))
            {
                return;
            }

            const string textureDefaultPath = "DynamicContent/Textures/Userpics/basic_avatar";

            owner.TexturePathsByIds.Add(contactId, textureDefaultPath);

            if (owner.TexturesByPaths.ContainsKey(textureDefaultPath))
            {
                return;
            }

            // If loading throws, DefaultIcon is cached under the path and the error logged, so
            // later calls find the entry and do not retry.
            try
            {
                owner.TexturesByPaths.Add(textureDefaultPath, MainResources.GetResourceDirectStatic<Texture>(textureDefaultPath));
            }
            catch (Exception e)
            {
                owner.TexturesByPaths.Add(textureDefaultPath, owner.DefaultIcon);
                uLogger.Log($"Chat icon did not load for {contactId};\nException:\n{e}");
            }
        }

        /// <summary>
        /// Ensures both dictionaries exist and are empty; LoadIcon reads them without null checks.
        /// </summary>
        public static void InitializeIconOwner(this IUserAvatarsOwner owner)
        {
            if (owner.TexturesByPaths == null)
            {
                owner.TexturesByPaths = new Dictionary<string, Texture>();
            }
            else
            {
                owner.TexturesByPaths.Clear();
            }

            if (owner.TexturePathsByIds == null)
            {
                owner.TexturePathsByIds = new Dictionary<long, string>();
            }
            else
            {
                owner.TexturePathsByIds.Clear();
            }
        }

        /// <summary>
        /// Empties without allocating; a null dictionary stays null.
        /// </summary>
        public static void ClearIconOwner(this IUserAvatarsOwner owner)
        {
            if (owner.TexturesByPaths != null)
            {
                owner.TexturesByPaths.Clear();
            }

            if (owner.TexturePathsByIds != null)
            {
                owner.TexturePathsByIds.Clear();
            }
        }

        #region Value animation
        
        /// <summary>
        /// Animates towards to with NAnimatedData.ReductFormat as the formatter.
        /// </summary>
        public static void AnimatedValueReductFormatDefault(this UILabel label, long to)
        {
            label.AnimateValue(to, 
                input => NAnimatedData.ReductFormat(input));
        }

        public static void SetValueReductFormatDefault(this UILabel label, long to)
        {
            label.AnimatedData.Set(label, to, input => NAnimatedData.ReductFormat(input));
        }

        /// <summary>
        /// from, defaulting to -1, and postfix are passed to AnimatedData unchanged.
        /// </summary>
        public static void AnimateValue(this UILabel label, long to, Func<long, string> formatHandler, long from = -1,
            string postfix = "", Ease easing = Ease.InExpo)
        {
            label.AnimatedData.Animate(label, to, from, formatHandler, postfix);
        }

        public static void AnimateValue(this UILabel label, double to, Func<double, string> formatHandler,
            double from = -1,
            string postfix = "", Ease easing = Ease.InExpo)
        {
            label.AnimatedData.Animate(label, to, from, formatHandler, postfix);
        }

        public static void SetValue(this UILabel label, double to, Func<double, string> formatHandler, double from = -1,
            string postfix = "")
        {
            label.AnimatedData.Set(label, to, formatHandler, postfix);
        }

        public static void SetValue(this UILabel label, long to, Func<long, string> formatHandler, double from = -1,
            string postfix = "")
        {
            label.AnimatedData.Set(label, to, formatHandler, postfix);
        }

        public static void AnimateValue(this UIProgressBar progressBar, double to, float time = 0.3f, double from = -1,
            Ease easing = Ease.InExpo)
        {
            progressBar.AnimatedData.Animate(progressBar, to, from, time, easing);
        }

        public static void SetValue(this UIProgressBar progressBar, double to, double from = -1, string postfix = "")
        {
            progressBar.AnimatedData.Set(progressBar, to);
        }

        #endregion

        /// <summary>
        /// Calls InitAnchors on the UIRect of each anchor target, then updates this rect.
        /// </summary>
        public static void InitAnchors(this UIRect rect)
        {
            var currentUIRects = new UIRect.AnchorPoint[]
            {
                rect.leftAnchor,
                rect.rightAnchor,
                rect.topAnchor,
                rect.bottomAnchor
            };

            var targetRects = new Transform[currentUIRects.Length];

            // A slot stays null when its anchor or target is null or its target equals the one in
            // the first slot, so that target is not initialized twice.
            for (int i = 0, C = currentUIRects.Length - 1; i <= C; i++)
            {
                if (currentUIRects[i] == null)
                {
                    continue;
                }

                for (int j = 0, jj = i; j <= jj; j++)
                {
                    if (currentUIRects[i].target == targetRects[j])
                    {
                        break;
                    }

                    targetRects[i] = currentUIRects[i].target;
                }
            }

            for (int i = 0, C = currentUIRects.Length - 1; i <= C; i++)
            {
                if (targetRects[i] == null)
                {
                    continue;
                }

                var rectForInit = targetRects[i].GetComponent<UIRect>();

                if (rectForInit == null)
                {
                    continue;
                }

                rectForInit.InitAnchors();
            }

            rect.Update();
        }

        /// <summary>
        /// Counts line breaks, one fewer than the lines: two lines give 1, one line gives 0, and a
        /// null label gives 0.
        /// </summary>
        public static int GetLineCount(this UILabel label)
        {
            if (label == null)
            {
                return 0;
            }

            var lineCount = label.processedText.Count((c) => c == '\n');
            return lineCount;
        }

        /// <summary>
        /// Transforms all vertices with a transform matrix to create a skew along horizontal and vertical axis.
        /// </summary>
        /// <param name="verts"> A list of vertices to transform. </param>
        /// <param name="horizontalSkew"> Angle of horizontal axis skew in degrees. </param>
        /// <param name="verticalSkew"> Angle of vertical axis skew in degrees. </param>
        /// <param name="width"> Width of the area; its center separates the left and right vertices. </param>
        /// <param name="skewLeft"> Whether vertices left of the center are skewed. </param>
        /// <param name="skewRight"> Whether vertices right of the center are skewed. </param>
        public static void ApplySkew(List<Vector3> verts, float horizontalSkew, float verticalSkew, int width, bool skewLeft, bool skewRight)
        {
            float horizontalSkewRadians = horizontalSkew * Mathf.Deg2Rad;
            float verticalSkewRadians = verticalSkew * Mathf.Deg2Rad;
            Matrix4x4 matrix;

            matrix = new Matrix4x4();

            // Row 0 gives x' = x + tan(h)·y and row 1 gives y' = tan(v)·x + y, so a 45° horizontal
            // skew moves (10, 20) to (30, 20).
            matrix.SetRow(0, new Vector4(1, Mathf.Tan(horizontalSkewRadians), 0, 0));
            matrix.SetRow(1, new Vector4(Mathf.Tan(verticalSkewRadians), 1, 0, 0));
            matrix.SetRow(2, new Vector4(0, 0, 1, 0));
            matrix.SetRow(3, new Vector4(0, 0, 0, 1));

            var newVerts = new List<Vector3>(verts.Count);
            // Integer division sets the split: width 101 gives 50, and a vertex at x 50 counts as
            // left.
            int widthCenter = width / 2;

            foreach (Vector3 vt in verts)
            {
                if (vt.x <= widthCenter && skewLeft != false)
                {
                    newVerts.Add(matrix.MultiplyPoint(vt));
                }
                else if (vt.x > widthCenter && skewRight != false)
                {
                    newVerts.Add(matrix.MultiplyPoint(vt));
                }
                else
                {
                    newVerts.Add(vt);
                }
            }

            // The caller's list object receives the skewed vertices.
            verts.Clear();
            verts.AddRange(newVerts);
        }
        
        #region UIDrawCall_Methods

        public static bool RadialCutSector (Vector2[] xy, Vector2[] uv, float fillStart, float fillEnd,
          bool invert, int cornerIndex)
        {
          int indexOffset_tesselator = 0;

          // Each corner takes its quarter of the 0–1 fill; a corner index outside 0–3 keeps offset
          // 0.
          switch (cornerIndex)
          {
            case 0 :
              indexOffset_tesselator = 1;
            break;

            case 1 :
              indexOffset_tesselator = 0;
            break;

            case 2 :
              indexOffset_tesselator = 3;
            break;

            case 3 :
              indexOffset_tesselator = 2;
            break;
          }

          // Fill 0.3–0.6 at corner 0 gives start 0.2 and end 1; at corner 1 start becomes 1 and
          // the sector is skipped.
          float start = Mathf.Clamp01 (fillStart * 4f - indexOffset_tesselator);
          float end = Mathf.Clamp01 (fillEnd * 4f - indexOffset_tesselator);


          // Returning false leaves both arrays untouched; otherwise positions and UVs get the same
          // cut so the texture stays aligned.
          if (start > 0.999f || end < 0.001f)
          {
            // Not visible

            return false;
          }

          RadialCutValues (xy, start, end, cornerIndex);
          RadialCutValues (uv, start, end, cornerIndex);

          return true;
        }

        static void RadialCutValues (Vector2[] xy, float startValue, float endValue, 
          int cornerIndex)
        {
          // Rotates the indices by cornerIndex − 2 wrapped into 0–3: corner 0 gives {2, 3, 0, 1},
          // corner 2 gives {0, 1, 2, 3}. Slots 0 and 2 are opposite corners; for corners 1 and 3
          // the cuts below swap x and y.
          int[] offsetArrayUp = new int[]
          {
            NGUIMath.RepeatIndex (cornerIndex - 2, 4),
            NGUIMath.RepeatIndex (1 + cornerIndex - 2, 4),
            NGUIMath.RepeatIndex (2 + cornerIndex - 2, 4),
            NGUIMath.RepeatIndex (3 + cornerIndex - 2, 4)
          };

          bool isZeroCornerTransformed = 
            cornerIndex == 1 || cornerIndex == 3;


          endValue = Mathf.Clamp(endValue, startValue, 1f);

          float rad90 = 90f * Mathf.Deg2Rad;

          float start = startValue * rad90;
          float end = endValue * rad90;

          float sinS = Mathf.Sin(start);
          float cosS = Mathf.Cos(start);

          float sinE = Mathf.Sin (end);
          float cosE = Mathf.Cos (end);


          Vector2 theStart = xy[offsetArrayUp[0]];
          Vector2 theEnd = xy[offsetArrayUp[2]];


          // Below 45° cos exceeds sin and the cut lies on one edge at tan(angle) from theStart
          // towards theEnd; above 45° it lies on the adjacent edge at cot(angle). startValue 0.25
          // (22.5°) gives about 0.41.
          bool startMatch = cosS > sinS;
          bool endMatch = cosE > sinE;

          Vector2 preEnd = xy[offsetArrayUp[3]];

          if (startMatch != false)
          {
            preEnd.x = theEnd.x;
            preEnd.y = Mathf.Lerp (theStart.y, theEnd.y, sinS / cosS);
            
            if (isZeroCornerTransformed != false)
            {
              preEnd.x = Mathf.Lerp (theStart.x, theEnd.x, sinS / cosS);
              preEnd.y = theEnd.y;
            }
          }

          else
          {
            preEnd.x = Mathf.Lerp (theStart.x, theEnd.x, cosS / sinS);
            preEnd.y = theEnd.y;
            
            if (isZeroCornerTransformed != false)
            {
              preEnd.x = theEnd.x;
              preEnd.y = Mathf.Lerp (theStart.y, theEnd.y, cosS / sinS);
            }
          }

          // preEnd is a copy and must be written back; the end point is edited in place through
          // the array element.
          xy[offsetArrayUp[3]] = preEnd;
            
          if (endMatch != false)
          {
            xy[offsetArrayUp[1]].x = theEnd.x;
            xy[offsetArrayUp[1]].y = Mathf.Lerp (theStart.y, theEnd.y, sinE / cosE);
            
            if (isZeroCornerTransformed != false)
            {
              xy[offsetArrayUp[1]].x = Mathf.Lerp (theStart.x, theEnd.x, sinE / cosE);
              xy[offsetArrayUp[1]].y = theEnd.y;
            }
          }

          else
          {
            xy[offsetArrayUp[1]].x = Mathf.Lerp (theStart.x, theEnd.x, cosE / sinE);
            xy[offsetArrayUp[1]].y = theEnd.y;
            
            if (isZeroCornerTransformed != false)
            {
              xy[offsetArrayUp[1]].x = theEnd.x;
              xy[offsetArrayUp[1]].y = Mathf.Lerp(theStart.y, theEnd.y, cosE / sinE);
            }
          }
          
          
          // When both edges fall below 45°, or both above, the far corner joins the end or start
          // point, making a triangle; a range spanning 45° keeps the quad.
          if (startValue < 0.5f && endValue < 0.5f)
          {
            xy[offsetArrayUp[2]] = xy[offsetArrayUp[1]];
          }

          else if (startValue > 0.5f && endValue > 0.5f)
          {
            xy[offsetArrayUp[2]] = preEnd;
          }
        }
        
        #endregion

    }
}
