/*
 * Draws a nine-sliced sprite that fills horizontally from the left. The border and centre columns
 * shrink in turn as the fill amount drops, while the top and bottom borders keep their full
 * height. FilledFill builds four x edges, four y edges and their UVs, then emits one quad per
 * visible cell, and Coverage supplies how much of each column is covered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class FilledSlicedSprite : UISprite
    {
        protected override void FilledFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols)
        {
           // Fills under 0.001 add no geometry at all.
           if (mFillAmount< 0.001f) return;

            Vector4 border = this.border * pixelSize;
            Color color = drawingColor;
            Vector4 v = drawingDimensions;

            float leftWidth = border.x;
            float centerWidth = mWidth -border.x -border.z;
            float rightWidth = border.z;
            // Filled width in pixels. Example: width 100, borders 10 and 10, fill 0.5 gives
            // filledWidth = 50, so t = {1, 0.5, 0}.
            var filledWidth = mWidth * fillAmount;
             
            // Each t is how much of one column is covered: left border, centre, right border. A
            // zero-width column counts as uncovered.
            float[] t = new float[]{Coverage(filledWidth, leftWidth), Coverage(filledWidth - leftWidth, centerWidth), Coverage(filledWidth - leftWidth - centerWidth, rightWidth)};

            // The x values are column edges: 0 is the left edge, 1 ends the left border, 2 ends
            // the centre and 3 ends the right border, each shortened by its coverage. With the
            // example above and v.x = 0 they are 0, 10, 50, 90.
            mTempPos[0].x = v.x;
            mTempPos[0].y = v.y;
            mTempPos[3].x = v.x + leftWidth + centerWidth + rightWidth * t[2];
            mTempPos[3].y = v.w;
            mTempPos[1].x = mTempPos[0].x + leftWidth * t[0];
            mTempPos[2].x = mTempPos[0].x + leftWidth + centerWidth * t[1];

            // Border UVs are cut in proportion to coverage, so a partly shown border keeps its
            // texel scale. The centre's right UV stays at the inner edge, so a partly covered
            // centre shows its whole texture range over the shorter width.
            mTempUVs[0].x = mOuterUV.xMin;
            mTempUVs[1].x = mOuterUV.xMin + (mInnerUV.xMin - mOuterUV.xMin) * t[0];
            mTempUVs[2].x = mInnerUV.xMax;
            mTempUVs[3].x = mInnerUV.xMax + (mOuterUV.xMax - mInnerUV.xMax) * t[2];

            // Rows are never clipped: the y edges always use the full bottom and top borders.
            mTempPos[1].y = mTempPos[0].y + border.y;
            mTempPos[2].y = mTempPos[3].y - border.w;

            mTempUVs[0].y = mOuterUV.yMin;
            mTempUVs[1].y = mInnerUV.yMin;
            mTempUVs[2].y = mInnerUV.yMax;
            mTempUVs[3].y = mOuterUV.yMax;

            Color32 col = color; 
              for (int i = 0 ; i<3 ; i++)
            {
                int i0 = i + 1;
                // Columns with no coverage emit nothing. In the example the right border is
                // skipped, giving 6 quads, or 5 with an invisible centre.
                if (Mathf.Abs(t[i]) < float.Epsilon) continue;

                for (int j=0 ; j<3 ; j++)
                {
                    if (centerType == AdvancedType.Invisible && i == 1 && j == 1)
                        continue;

                    int j0 = j + 1;

                    // Each quad adds four corners in the order (i,j), (i,j0), (i0,j0), (i0,j),
                    // with matching UV and colour entries, so the three lists stay the same
                    // length.
                    verts.Add( new Vector3(mTempPos[i].x, mTempPos[j].y));
                    verts.Add( new Vector3(mTempPos[i].x, mTempPos[j0].y));
                    verts.Add(new Vector3(mTempPos[i0].x, mTempPos[j0].y));
                    verts.Add( new Vector3(mTempPos[i0].x, mTempPos[j].y));

                    uvs.Add( new Vector2(mTempUVs[i].x, mTempUVs[j].y));
                    uvs.Add( new Vector2(mTempUVs[i].x, mTempUVs[j0].y));
                    uvs.Add( new Vector2(mTempUVs[i0].x, mTempUVs[j0].y));
                    uvs.Add(  new Vector2(mTempUVs[i0].x, mTempUVs[j].y));

                    cols.Add( col);
                    cols.Add(col);
                    cols.Add(col);
                    cols.Add(col);
                }
            }
        }

        /// <summary>
        /// Returns filled/size clamped to 0..1. For example, filled -5 with size 10 gives 0, and
        /// filled 40 with size 80 gives 0.5.
        /// </summary>
        private static float Coverage(float filled, float size)
        {
            return size != 0f ? Mathf.Clamp01(filled / size) : 0f;
        }
    }
}
