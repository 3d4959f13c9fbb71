/*
 * Describes slot reels and pay lines read from JSON. BarabanInfo holds a reel's layout, speed,
 * direction and ordered mark ids, and LineInfo holds the row a pay line crosses on each reel.
 * CheckWonDeep measures how far a win runs along that path. ShowLine draws and fades the line
 * through UISlotController's reels, animates the winning sprites and shows a score label. The
 * label is positioned through the line's transform, so GenerateLine must run before
 * GenerateLabelWonScore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

#region BarabanInfo
public class BarabanInfo {
    public int id;
    public Vector2 pos = Vector2.zero;
    public int marks_on_screen;
    public int speed = 2200;
    public int[] marks = new int[0];
    public ERotateDirection rotate_direction;

    /// <summary>
    /// speed keeps 2200 when the key is absent; the rotation name is matched to ERotateDirection
    /// ignoring case.
    /// </summary>
    public void Parse( JSON json ) {
        id = json.ToInt("id");
        marks_on_screen = json.ToInt("marks_on_screen");
        if ( json.fields.ContainsKey( "speed" ) ) {
            speed = json.ToInt("speed");
        }
        rotate_direction = (ERotateDirection)System.Enum.Parse( typeof(  ERotateDirection ), json.ToString( "rotation_direction") , true );
        marks = json.ToArray<int>( "marks" );
        pos.x = json.ToFloat( "x");
        pos.y = json.ToFloat( "y");
    }

    /// <summary>
    /// Reads count ids from a random start and wraps to the front, so marks {3,5,7,9} with count 3
    /// and start 2 give {7,9,3}. marks must be non-empty whenever count is above zero.
    /// </summary>
    public int[] GetRandomRange( int count ) {
        int start_indx = UnityEngine.Random.Range( 0, marks.Length );
        int[] _result = new int[count];
        int indx = 0;
        while ( indx < count ) {
            _result[indx] = marks[start_indx++];
            indx++;
            if ( start_indx >= marks.Length ) {
                start_indx = 0;
            }
        }
        return _result;
    }
}
#endregion
#region LineInfo
/// <summary>
/// pivots[i] is the row the line crosses on reel i, and dy[i], when present, shifts that point
/// vertically.
/// </summary>
public class LineInfo {
    public int id;
    public int[] pivots = new int[0];
    public GameObject line_go;
    public Color lineColor = Color.white;
    int[] dy = new int[0];
    
    public LineInfo( JSON json ) {
        id = json.ToInt( "id" );
        pivots = json.ToArray<int>( "pivots" );
        int[] color = json.ToArray<int>( "color" );
        if ( json.fields.ContainsKey( "dy" ) ) {
            dy = json.ToArray<int>( "dy" );
        }
        // At least three components are needed, otherwise the line stays white; alpha is always
        // opaque.
        if ( color.Length > 2 ) {
            lineColor = new Color32( ( byte )color[0], ( byte )color[1], ( byte )color[2], 255 );
        }
    }

    /// <summary>
    /// Returns the index of the last reel in the winning run from reel 0, or -1 when table lacks a
    /// reel or enough rows for a pivot; mark comes back as the paying symbol, compared by
    /// reference. For wild, B, B the count goes 0, then B replaces the wild (1), then 2, giving 2
    /// with mark B.
    /// </summary>
    public int CheckWonDeep( Dictionary<int, MarkInfo[]> table, ref MarkInfo mark ) {
        int _deep = -1;
        mark = table[0][pivots[0]];
        for ( int i = 0; i < pivots.Length; i++  ) {
            if ( ! table.ContainsKey( i ) || table[i].Length <= pivots[i] ) {
                return -1;
            }
            MarkInfo mark_info = table[i][pivots[i]];
            // A leading wild takes on the first differing symbol it meets.
            if ( mark.markType == EExtraMarkType.wild && mark != mark_info ) {
                mark = mark_info;
                _deep++;
            } else if ( mark == mark_info || mark_info.markType == EExtraMarkType.wild ) {
                _deep++;
            } else {
                // The first mismatch ends the run, and later reels are not checked.
                break;
            }
        }
        return _deep;
    }

    /// <summary>
    /// Stops a running fade from calling OnEndShowLine; the line object itself stays.
    /// </summary>
    public void Clear() {
        if ( line_go != null ) { 
            TweenAlpha tween = line_go.GetComponent<TweenAlpha>();
            if ( tween != null ) {
                tween.OnEndTweenAction = null;
            }
        }

    }

    /// <summary>
    /// Fades the line from opaque to clear over 1.5 seconds. Reels 0 through line_deep inclusive
    /// animate, matching the index from CheckWonDeep.
    /// </summary>
    public void ShowLine( UISlotController slotController, SpinResult.WonLineInfo wonInfo = null, Action<UITweener> OnEndShowLine = null ) {
        if ( line_go == null ) {
            GenerateLine( slotController );
        }
        if ( line_go != null ) {
            TweenAlpha tween = TweenAlpha.Begin( line_go, 1.5f, 0f );
            tween.from = 1f;
            tween.method = UITweener.Method.EaseIn;
            tween.OnEndTweenAction = OnEndShowLine;
        }

        if ( wonInfo != null ) {
            for ( int i = 0; i <= wonInfo.line_deep; i++ ) {
                slotController.barabans[i].AnimateSprite( pivots[i], wonInfo.win_animation );
            }
            GenerateLabelWonScore( slotController, wonInfo.score );
        }
    }

    /// <summary>
    /// Adds one point per reel at its pivot's sprite, in line-local space, so pivots must be at
    /// least as long as barabans; id 3 gives the name Line_03.
    /// </summary>
    public void GenerateLine( UISlotController slotController ) {
        line_go = new GameObject( "Line_" + id.ToString().PadLeft(2,'0') );
        line_go.transform.parent = slotController.transform;
        line_go.transform.localScale = Vector3.one;
        line_go.transform.localPosition = new Vector3( 0, 0, -1 );

        UILineRenderer lineRenderer = line_go.AddComponent<UILineRenderer>();
        lineRenderer.atlas = slotController.InterfaceAtlas;
        lineRenderer.spriteName = slotController.m_lines_manager.winLinesSpriteName; 
        lineRenderer.lineWidth = 5f;
        

        List<Vector3> points = new List<Vector3>();
        for ( int i = 0; i < slotController.barabans.Length; i++ ) {
            Vector3 pos = slotController.barabans[i].GetSpritePosition( pivots[i] );
            Vector3 inverst_pos = line_go.transform.InverseTransformPoint( pos );
            if ( i < dy.Length ) {
                inverst_pos.y += dy[i];
            }
            points.Add( inverst_pos );
        }

        Vector3 pointStart = points[0];
        pointStart.x -= 200f;
        points.Insert( 0, pointStart );
        Vector3 pointEnd = points[points.Count - 1];
        pointEnd.x += 200f;
        points.Add( pointEnd );

        lineRenderer.points = points.ToArray();
        lineRenderer.color = lineColor;
        lineRenderer.MarkAsChanged();
    }

    /// <summary>
    /// deep = ceil(n/2) - 1 picks the middle reel, so 5 pivots give reel 2 and 4 give reel 1.
    /// </summary>
    public void GenerateLabelWonScore( UISlotController slotController, float score ) {
        int deep = Mathf.CeilToInt( pivots.Length * 0.5f ) - 1;
        Vector3 pos = slotController.barabans[deep].GetSpritePosition( pivots[deep] );
        Vector3 inverst_pos = line_go.transform.InverseTransformPoint( pos );
        if ( deep < dy.Length ) {
            inverst_pos.y += dy[deep];
        }
        inverst_pos.z = -2;

        GameObject label_go = new GameObject( "WON_LABEL" );
        label_go.transform.parent = slotController.transform;
        label_go.transform.localPosition = inverst_pos;

        UILabel scoreLabel = label_go.AddComponent<UILabel>();
        scoreLabel.depth = 10;
        scoreLabel.color = lineColor;
        scoreLabel.font = World.GameFont;
        scoreLabel.effectStyle = UILabel.Effect.Outline;
        scoreLabel.effectColor = Color.black;
        scoreLabel.text = string.Format( "{0:0.##}", score );
        // The label grows from scale 10 to 100 in one second and is destroyed just after, at 1.05
        // seconds.
        label_go.transform.localScale = new Vector3( 10, 10, 1 );
        TweenScale scaler = TweenScale.Begin( label_go, 1f, new Vector3( 100, 100, 0 ) );
        scaler.method = UITweener.Method.EaseOut;
        GameObject.Destroy( label_go, 1.05f );
    }
}
#endregion
