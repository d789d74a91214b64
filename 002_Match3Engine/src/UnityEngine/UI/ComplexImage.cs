/*
 * Image subclass that draws its rect as horizontal bands, each textured from a different sprite of
 * the same texture. OnPopulateMesh lets the base Image build its mesh and collects its distinct
 * vertex x and y positions and UVs. It adds a row at each part's fillAmount height with an
 * interpolated v, then clears the mesh and rebuilds one white quad per band and column. Each
 * quad's UVs are shifted by the offset between the main sprite's outer UV and that band's sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public class ComplexImage : Image
    {
        /// <summary>
        /// fillAmount is the fraction of the rect height where a band boundary lies. uvOffset is
        /// recomputed on every rebuild, so any serialized value is overwritten.
        /// </summary>
        [Serializable]
        public struct SpritePart
        {
            public Sprite sprite;

            [Range( 0, 1 )]
            public float fillAmount;

            public Vector2 uvOffset;
        }

        public List<SpritePart> sprites = new List<SpritePart>();

        /// <summary>
        /// These lists are reused across rebuilds and cleared each time.
        /// </summary>
        private List<float> yUvs = new List<float>();
        private List<float> xUvs = new List<float>();

        private List<float> xPositions = new List<float>();
        private List<float> yPositions = new List<float>();

        protected override void OnPopulateMesh( VertexHelper toFill )
        {
            base.OnPopulateMesh( toFill );

            SpritePart prt = new SpritePart
            {
                sprite = sprite,
                fillAmount = 0,
                uvOffset = Vector2.zero
            };

            // Contains compares all three fields, so the main sprite is inserted at the front as
            // the entry with boundary 0. A new entry is added whenever the main sprite changes.
            if ( !sprites.Contains( prt ) )
            {
                sprites.Insert( 0, prt );
            }

            for ( int j = 0; j < sprites.Count; j++ )
            {
                SpritePart c = sprites[j];
                Vector4 _sprite = DataUtility.GetOuterUV( sprite );
                Vector4 cSprite = DataUtility.GetOuterUV( c.sprite );

                // GetOuterUV gives (xMin, yMin, xMax, yMax). If the main sprite's corner is (0.5,
                // 0.25) and the part's is (0.0, 0.25), the offset is (0.5, 0), and subtracting it
                // moves UVs onto the part sprite.
                c.uvOffset = new Vector2( _sprite.x - cSprite.x, _sprite.y - cSprite.y );

                sprites[j] = c;
            }

            List<UIVertex> vertices = new List<UIVertex>();

            toFill.GetUIVertexStream( vertices );

            // When the base mesh is empty, it is kept as it is and no bands are built.
            if ( vertices.Count == 0 )
            {
                return;
            }

            Vector2 min = rectTransform.rect.min;

            float height = rectTransform.rect.height;

            yUvs.Clear();
            xUvs.Clear();
            xPositions.Clear();
            yPositions.Clear();

            // This gathers distinct rows and columns by exact float match; a simple image gives
            // two of each, which is one quad.
            for ( int i = 0; i < vertices.Count; i++ )
            {
                UIVertex v = vertices[i];

                if ( !yUvs.Contains( v.uv0.y ) )
                {
                    yUvs.Add( v.uv0.y );
                }

                if ( !xUvs.Contains( v.uv0.x ) )
                {
                    xUvs.Add( v.uv0.x );
                }

                if ( !xPositions.Contains( v.position.x ) )
                {
                    xPositions.Add( v.position.x );
                }

                if ( !yPositions.Contains( v.position.y ) )
                {
                    yPositions.Add( v.position.y );
                }
            }

            toFill.Clear();

            for ( int j = 0; j < sprites.Count; j++ )
            {
                SpritePart prtL = sprites[j];
                // For example, with height 100, min.y -50 and fill 0.3, posL is -20. Between rows
                // -50 (v 0) and 50 (v 1), t = 1 * 30 / 100 + 0 = 0.3, and that row is added.
                float posL = height * prtL.fillAmount + min.y;

                if ( !yPositions.Contains( posL ) )
                {
                    for ( int i = 0; i < yPositions.Count - 1; i++ )
                    {
                        float posCurL = yPositions[i];
                        float posNextL = yPositions[i + 1];

                        if ( posL > posCurL && posL < posNextL )
                        {
                            float uvCurL = yUvs[i];
                            float uvNextL = yUvs[i + 1];

                            float t = ( uvNextL - uvCurL ) * ( posL - posCurL ) / ( posNextL - posCurL ) + uvCurL;

                            if ( !yUvs.Contains( t ) )
                            {
                                yUvs.Add( t );
                                yPositions.Add( posL );
                            }

                            break;
                        }
                    }
                }
            }

            // Sorting each list on its own keeps row i paired with its v, because in the base mesh
            // v grows with y.
            yUvs.Sort();
            xUvs.Sort();
            xPositions.Sort();
            yPositions.Sort();

            // Bands use the second part unless one is found below, or the main sprite if it is the
            // only part.
            SpritePart cL = sprites.Count > 1 ? sprites[1] : sprites[0];

            for ( int i = 0; i < yPositions.Count - 1; i++ )
            {
                float posCurL = yPositions[i];
                float uvCurL = yUvs[i];

                float posNextL = yPositions[i + 1];
                float uvNextL = yUvs[i + 1];

                int j = 0;

                // For each band, the first part from index 1 whose boundary is at or above the
                // band's top is chosen. If none matches, cL keeps the previous band's choice.
                for ( j = 1; j < sprites.Count; j++ )
                {
                    SpritePart cc = sprites[j];
                    float curPos = cc.fillAmount * height + min.y;

                    if ( posNextL <= curPos )
                    {
                        cL = cc;
                        break;
                    }
                }

                float uvL = uvCurL - cL.uvOffset.y;
                float uvNL = uvNextL - cL.uvOffset.y;

                for ( int k = 0; k < xPositions.Count - 1; k++ )
                {
                    float posCurX = xPositions[k];
                    float posNextX = xPositions[k + 1];

                    float curUvX = xUvs[k];
                    float nextUvX = xUvs[k + 1];

                    float uvX = curUvX - cL.uvOffset.x;
                    float uvNX = nextUvX - cL.uvOffset.x;

                    UIVertex[] segment = CreateSegment( new Vector2( posCurX, posCurL ), new Vector2( posNextX, posNextL ),
                        new Vector2( uvX, uvL ), new Vector2( uvNX, uvNL ),
                        Color.white, Color.white );

                    toFill.AddUIVertexQuad( segment );
                }
            }
        }

        /// <summary>
        /// The corners go bottom-left, top-left, top-right, bottom-right, the order in which
        /// AddUIVertexQuad splits the quad into two triangles.
        /// </summary>
        protected UIVertex[] CreateSegment( Vector2 startPosition, Vector2 endPosition, Vector2 startUV, Vector2 endUV, Color32 startColor, Color32 endColor )
        {
            UIVertex[] v = new UIVertex[4];

            v[0] = new UIVertex
            {
                uv0 = new Vector2( startUV.x, startUV.y ),
                color = startColor,
                position = new Vector2( startPosition.x, startPosition.y )
            };

            v[1] = new UIVertex
            {
                uv0 = new Vector2( startUV.x, endUV.y ),
                color = endColor,
                position = new Vector2( startPosition.x, endPosition.y )
            };

            v[2] = new UIVertex
            {
                uv0 = new Vector2( endUV.x, endUV.y ),
                color = endColor,
                position = new Vector2( endPosition.x, endPosition.y )
            };

            v[3] = new UIVertex
            {
                uv0 = new Vector2( endUV.x, startUV.y ),
                color = startColor,
                position = new Vector2( endPosition.x, startPosition.y )
            };

            return v;
        }
    }
}
