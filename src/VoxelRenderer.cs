/*
 * Builds one outline mesh around a set of grid cells. The cells are laid into a bounding-box grid
 * and grouped into connected regions, and the boundary of each region and of each enclosed hole is
 * traced with marching squares. Traced points are scaled to world units, and their right-angle
 * corners are rounded. Each loop becomes a closed triangle strip, and all strips are merged into
 * one mesh that Border assigns to its MeshFilter. Point is the serializable input cell, MeshInfo
 * one grid cell with its fill flag and region label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Point
{
    public int x, y;

    public Point()
    {}
}

/// <summary>
/// One grid cell: Exist marks whether it takes part in the current labeling pass, and Label is 0
/// until labeling gives it a region number.
/// </summary>
public class MeshInfo
{
    public int x, y;
    public bool Exist;
    public int Label;

    public MeshInfo(int _x, int _y)
    {
        x = _x;
        y = _y;

        Exist = false;
        Label = 0;
    }
}

public class ListMeshInfo : List<MeshInfo>
{
    public ListMeshInfo() { }

    /// <summary>
    /// Finds by linear scan, so each lookup costs time proportional to the grid size; coordinates
    /// outside the grid return null, which the labeling and marching code treat as empty.
    /// </summary>
    public MeshInfo this[int _x, int _y]
    {
        get
        {
            return this.Find(find => find.x == _x && find.y == _y);
        }
    }
}

public class Border : MonoBehaviour
{
    /// <summary>
    /// Values in hundredths of a world unit: SetBorderMesh multiplies the first three by 0.01, e.g.
    /// lineWidth 15 gives a 0.15 wide line; lineUVScale is used as is.
    /// </summary>
    public float BlockPixel = 1.0f;
    public float round      = 7;
    public float lineWidth  = 15;
    public float lineUVScale= 3;

    /// <summary>
    /// Owned by this component and destroyed before a replacement is built, so repeated calls do
    /// not leave meshes behind.
    /// </summary>
    private Mesh mesh;

    public void SetBorderMesh(List<Point> data)
    {
        float blockPixel = BlockPixel * 0.01f;
        float blockRound = round * 0.01f;
        float blockLineWidth = lineWidth * 0.01f;
        float blockUVScale = lineUVScale;

        if (mesh != null)
        {
            DestroyImmediate(mesh,true);
            mesh = null;
        }
        mesh = CreateBorderMesh(data, blockPixel, blockRound, blockLineWidth, blockUVScale);

        // Requires a MeshFilter on the same GameObject.
        GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    public static Mesh CreateBorderMesh(List<Point> data, float blockSize, float round, float lineWidth, float lineUVScale)
    {
        // data must hold at least one point, since Min and Max throw InvalidOperationException on
        // an empty sequence; duplicate points just mark the same cell again.
        int min_x = data.Min(r => r.x);
        int max_x = data.Max(r => r.x);

        int min_y = data.Min(r => r.y);
        int max_y = data.Max(r => r.y);

        // The grid is filled row by row (y outer, x inner); labeling relies on this order to visit
        // the up and left neighbours before each cell.
        var meshInfo = new ListMeshInfo();
        for (int y = min_y; y <= max_y; y++)
        {
            for (int x = min_x; x <= max_x; x++)
            {
                meshInfo.Add(new MeshInfo(x, y));
            }
        }

        foreach (var point in data)
        {
            meshInfo[point.x, point.y].Exist = true;
        }


        // 라벨링
        var label_count = ConnectedComponentLabeling(meshInfo);
        {
            var listLineMesh = new List<Mesh>();
            {
                // Grid coordinates become world positions as coordinate times blockSize plus half
                // a block, e.g. with blockSize 0.5 the point (2,-1) lands at (1.25,-0.25).
                Vector3 blockOffset = new Vector3(blockSize * 0.5f, blockSize * 0.5f, 0);
                // label_count is the largest label, not the number of regions, so some labels in
                // 1..label_count may be gone after merging; the tracer returns null for those and
                // they are skipped.
                for (int lbl = 1; lbl <= label_count; lbl++)
                {
                    // marching square 검출
                    var pointArray = DetectingMarchingSquares(meshInfo, lbl);
                    if (pointArray == null) continue;

                    List<Vector3> marchingSquare = new List<Vector3>();

                    for(int i = 0; i < pointArray.Length; i++)
                        marchingSquare.Add(new Vector3(pointArray[i].x * blockSize, pointArray[i].y * blockSize, 0) + blockOffset);

                    marchingSquare = MakeRound(marchingSquare, round);

                    listLineMesh.Add(CreateLineMesh(marchingSquare.ToArray(), lineWidth, lineUVScale, false, true, LineOffset.Centered));
                }

                // Inverts the grid: every cell is made to exist and then the input cells are
                // cleared, so the next labeling groups the empty cells.
                foreach (var mesh in meshInfo)
                {
                    mesh.Label = 0;
                    mesh.Exist = true;
                }
                foreach (var point in data)
                {
                    meshInfo[point.x, point.y].Exist = false;
                }
                // Empty cells use 4-connectivity while filled cells used 8, so filled cells
                // touching only diagonally do not leave a gap joining two empty areas.
                label_count = ConnectedComponentLabeling(meshInfo, false);
                // pointer 영역 label
                {
                    // label 수집
                    var ExistLabelList = new List<int>();
                    // Starts with every label and removes those found on the bounding-box edge; an
                    // empty area touching the edge is open to the outside, so only enclosed holes
                    // remain. Filled edge cells have label 0, which is never in the list.
                    for (int i = 1; i <= label_count; i++) ExistLabelList.Add(i);

                    for (int y = min_y; y <= max_y; y++)
                    {
                        if (ExistLabelList.Contains(meshInfo[min_x, y].Label))
                            ExistLabelList.Remove(meshInfo[min_x, y].Label);
                        if (ExistLabelList.Contains(meshInfo[max_x, y].Label))
                            ExistLabelList.Remove(meshInfo[max_x, y].Label);
                    }
                    for (int x = min_x; x <= max_x; x++)
                    {
                        if (ExistLabelList.Contains(meshInfo[x, min_y].Label))
                            ExistLabelList.Remove(meshInfo[x, min_y].Label);
                        if (ExistLabelList.Contains(meshInfo[x, max_y].Label))
                            ExistLabelList.Remove(meshInfo[x, max_y].Label);
                    }

                    foreach (var lbl in ExistLabelList)
                    {
                        var pointArray = DetectingMarchingSquares(meshInfo, lbl);
                        if (pointArray == null) continue;

                        List<Vector3> marchingSquare = new List<Vector3>();

                        for (int i = 0; i < pointArray.Length; i++)
                            marchingSquare.Add(new Vector3(pointArray[i].x * blockSize, pointArray[i].y * blockSize, 0) + blockOffset);

                        marchingSquare = MakeRound(marchingSquare, round);

                        listLineMesh.Add(CreateLineMesh(marchingSquare.ToArray(), lineWidth, lineUVScale, false, true, LineOffset.Centered));
                    }

                    {
                        var lineMesh = new Mesh();
                        // All loops are merged into one submesh without transforms, since they
                        // already share local space; the parts are then destroyed because only the
                        // combined mesh is returned.
                        var combineInstance = new CombineInstance[listLineMesh.Count];
                        for (int i = 0; i < listLineMesh.Count; i++)
                        {
                            combineInstance[i].mesh = listLineMesh[i];
                            combineInstance[i].subMeshIndex = 0;
                        }
                        lineMesh.CombineMeshes(combineInstance, true,false);
                        lineMesh.RecalculateBounds();
                        foreach (var line in listLineMesh) DestroyImmediate(line);

                        return lineMesh;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Two-pass labeling of cells with Exist set, returning the largest final label. The first pass
    /// looks only at neighbours already visited: up and left always, up-right and up-left only when
    /// dir8 is true. A cell with no labeled neighbour gets a new label; otherwise it takes the
    /// smallest neighbour label and every neighbour label records all others as equivalent. Labels
    /// must be 0 on entry, as the constructor and the reset in CreateBorderMesh ensure.
    /// </summary>
    static int ConnectedComponentLabeling(ListMeshInfo data, bool dir8 = true)
    {
        var equivalence = new Dictionary<int, List<int>>();

        // 1차 라벨링 및 라벨 등가 정보 규합
        var labelCount = 1;
        // Example with dir8: row 0 has cells at x 0 and 2 labeled 1 and 2; the cell at row 1, x 1
        // sees 1 up-left and 2 up-right, takes 1, and both lists become {1,2}. With dir8 false it
        // sees neither and gets label 3.
        foreach (var mesh in data)
        {
            if (!mesh.Exist) continue;

            int label;
            var lbl_list = new List<int>();

            MeshInfo find = null;
            // up
            find = data[mesh.x, mesh.y - 1];
            if (find != null)
            {
                if (find.Label != 0)
                    lbl_list.Add(find.Label);
            }
            // left
            find = data[mesh.x - 1, mesh.y];
            if (find != null)
            {
                if (find.Label != 0)
                    lbl_list.Add(find.Label);
            }
            // right up
            find = data[mesh.x + 1, mesh.y - 1];
            if (find != null)
            {
                if (dir8 == true)
                {
                    if (find.Label != 0)
                        lbl_list.Add(find.Label);
                }
            }
            // left up
            find = data[mesh.x - 1, mesh.y - 1];
            if (find != null)
            {
                if(dir8 == true)
                {
                    if (find.Label != 0)
                        lbl_list.Add(find.Label);
                }
            }

            // 같은 라인의 라벨들 찾음
            if (lbl_list.Count == 0)
            {
                label = labelCount;
                equivalence.Add(label, new List<int>() { label });
                labelCount++;
            }
            else
            {
                label = lbl_list.Min();
                foreach (var lbl in lbl_list)
                {
                    equivalence[lbl] = equivalence[lbl].Union(lbl_list).ToList();
                }
            }

            mesh.Label = label;
        }
        // Merges each label's list into the list of every label it names, so in a chain 1~2 and
        // 2~3 label 3's list also gains 1.
        foreach (var key in equivalence)
        {
            foreach (var val in equivalence[key.Key])
            {
                if(key.Key != val)
                {
                    var list = equivalence[val].Union(equivalence[key.Key]).ToList();
                    equivalence[val].Clear();
                    equivalence[val].AddRange(list);
                }
            }
        }

        // 라벨 등가 테이블 적용
        {
            var lbl_max = 0;
            foreach (var mesh in data)
            {
                if (mesh.Label == 0) continue;

                // The smallest linked label becomes the cell's final label.
                mesh.Label = equivalence[mesh.Label].Min();
                if (mesh.Label > lbl_max) lbl_max = mesh.Label;
            }

            // With no existing cells this stays 0 and the callers' loops do nothing.
            return lbl_max;
        }
    }

    /// <summary>
    /// Builds the 4-bit code of the 2x2 window whose top-left cell is (x,y): 1 for (x,y), 2 for
    /// (x+1,y), 4 for (x+1,y+1), 8 for (x,y+1). Only cells with exactly this label count, e.g. only
    /// (x+1,y+1) matching gives 4.
    /// </summary>
    static int CheckMarchingSquare(ListMeshInfo data, int x, int y, int label)
    {
        int mask = 0;
        if (data[x + 0, y + 0] != null)
        {
            if (data[x + 0, y + 0].Label == label)
                mask += 1;
        }
        if (data[x + 1, y + 0] != null)
        {
            if (data[x + 1, y + 0].Label == label)
                mask += 2;
        }
        if (data[x + 1, y + 1] != null)
        {
            if (data[x + 1, y + 1].Label == label)
                mask += 4;
        }
        if (data[x + 0, y + 1] != null)
        {
            if (data[x + 0, y + 1].Label == label)
                mask += 8;
        }

        return mask;
    }

    /// <summary>
    /// Walks one region's boundary as a closed list of window positions whose first point repeats
    /// as the last; returns null if the label is absent or the walk meets an empty or full window.
    /// </summary>
    static Point[] DetectingMarchingSquares(ListMeshInfo data, int label)
    {
        // Find returns the first match in row-major order, so nothing with this label lies above
        // start or left of it in its row; the window one step up-left thus has code 4 and the walk
        // begins heading right.
        var start = data.Find(r => r.Label == label);
        if (start == null) return null;
        // marching start point
        Point p = new Point();
        p.x = start.x;
        p.y = start.y;
        p.x -= 1;
        p.y -= 1;
        int fx = p.x, fy = p.y;
        {
            int mask = CheckMarchingSquare(data, p.x, p.y, label);
            if (mask == 0 || mask == 15) return null;
        }
        List<Point> list = new List<Point>();
        // marching start point
        list.Add(p);

        int exit_dir = -1;
        do
        {        
            // 픽셀 이동
            p = new Point() { x = p.x, y = p.y };

            // marching square를 구함
            var mask = CheckMarchingSquare(data, p.x, p.y, label);
            // dir: 0 = down / 1 = right / 2 = up / 3 = left
            int dir = -1;
            // For a single cell at (0,0) the walk goes from (-1,-1) right to (0,-1), down to
            // (0,0), left to (-1,0) and up to (-1,-1), stopping with five points.
            switch (mask)
            {
                case 8:
                case 9:
                case 11:
                    dir = 0;
                    break;
                case 4:
                case 12:
                case 13:
                    dir = 1;
                    break;
                case 2:
                case 6:
                case 14:
                    dir = 2;
                    break;
                case 1:
                case 3:
                case 7:
                    dir = 3;
                    break;
                // Codes 5 and 10 are diagonal saddles; the previous step's direction chooses
                // between the two ways out, and before the first move exit_dir is -1.
                case 5:
                    dir = (exit_dir == 0) ? 3 : 1;
                    break;
                case 10:
                    dir = (exit_dir == 3) ? 0 : 2;
                    break;
                default:
                    return null;
            }
            
            switch (dir)
            {
                case 0:     p.y += 1;   break;
                case 1:     p.x += 1;   break;
                case 2:     p.y -= 1;   break;
                case 3:     p.x -= 1;   break;
            }

            list.Add(p);

            exit_dir = dir;
        } while (fx != p.x || fy != p.y);

        return list.ToArray();
    }
        
    /// <summary>
    /// Expects a closed loop whose last point repeats the first. Each point whose neighbours meet
    /// near a right angle (|cos| below 0.1, about 84 to 96 degrees) becomes three points: radius
    /// along the incoming edge, a middle point, and radius along the outgoing edge. Other points
    /// are kept.
    /// </summary>
    static List<Vector3> MakeRound(List<Vector3> vec, float radius)
    {
        Vector3 a, b;
        var newverts = new List<Vector3>();

        for (int i = 0; i < vec.Count; i++)
        {
            int bb, nn;
            if (i == 0)
            {
                // For the first point the previous neighbour is Count-2, because index Count-1
                // duplicates the first point.
                bb = vec.Count - 2;
                nn = 1;
            }
            else if (i == vec.Count - 1)
            {
                bb = i - 1;
                nn = 1;

                // The last point becomes a copy of the first emitted vertex, closing the rounded
                // loop again.
                newverts.Add(newverts[0]);
                continue;
            }
            else
            {
                bb = i - 1;
                nn = i + 1;
            }

            a = (vec[bb] - vec[i]).normalized;
            b = (vec[nn] - vec[i]).normalized;

            var cos = Vector3.Dot(a, b);

            if (Mathf.Abs(cos) < 0.1f)
            {
                newverts.Add(vec[i] + a * radius);
                // For perpendicular unit vectors a+b has length about 1.41, so this point sits
                // about 0.42 times radius from the corner along the bisector.
                newverts.Add(vec[i] + (a + b) * radius * 0.3f);
                newverts.Add(vec[i] + b * radius);
            }
            else
            {
                newverts.Add(vec[i]);
            }
        }

        return newverts;
    }

    public enum LineOffset
    {
        Centered = 0,
        Inner = 1,
        Outer = 2,
    }
    /// <summary>
    /// Builds a strip of two vertices per path point, with U as scaled distance along the path and
    /// V 0 to 1 across the width. For a closed path the last point must repeat the first, since the
    /// first vertex's miter uses the last segment and the last point's next neighbour is pos[1].
    /// </summary>
    public static Mesh CreateLineMesh(Vector3[] pos, float lineWidth, float uvScale, bool flipY, bool closed, LineOffset Loffset = LineOffset.Centered)
    {
        var count = pos.Length;
        // Two triangles per segment over count-1 segments, e.g. 5 points give 8 triangles and 24
        // indices.
        int[] triangle = new int[((count) * 2 - 2) * 3];

        int VI = 0;
        int TI = 0;
        // VI counts triangles in steps of two and TI counts segments; segment TI joins vertices
        // 2TI and 2TI+1 with 2TI+2 and 2TI+3.
        while (VI < count * 2 - 3)
        {
            triangle[VI * 3 + 0] = TI * 2;
            triangle[VI * 3 + 1] = TI * 2 + 1;
            triangle[VI * 3 + 2] = TI * 2 + 2;

            triangle[VI * 3 + 3] = TI * 2 + 1;
            triangle[VI * 3 + 4] = TI * 2 + 3;
            triangle[VI * 3 + 5] = TI * 2 + 2;

            VI += 2;
            TI += 1;
        }

        float[] distance = new float[count];

        float lineDist = 0;
        for (int i = 1; i < pos.Length; ++i)
        {
            lineDist += (pos[i - 1] - pos[i]).magnitude;
            distance[i] = lineDist;
        }

        // The total length maps to the rounded length times uvScale, e.g. length 2.4 with uvScale
        // 3 gives maxUV 6, so U at the end is a whole multiple of uvScale.
        float maxUV = ((int)(lineDist + 0.5f)) * uvScale;
        for (int i = 0; i < pos.Length; ++i)
        {
            distance[i] = (distance[i]) * maxUV / lineDist;
        }

        //=======================
        // Mesh생성

        Vector3[] verts = new Vector3[(count) * 2];
        Vector2[] uv = new Vector2[(count) * 2];

        Vector3 prevNormal = Vector3.zero;
        Vector3 forward = Vector3.back;

        // For a closed loop the previous normal starts from the final segment so the first vertex
        // is mitred like the rest; otherwise it is zero and the first vertex uses its own
        // segment's normal.
        if (closed)
        {
            var lastDiff = pos[pos.Length - 1] - pos[pos.Length - 2];
            var side = Vector3.Cross(lastDiff, forward);
            prevNormal = side.normalized;
        }


        int newI = 0;

        for (int i = 0, max = pos.Length; i < max; ++i)
        {
            Vector3 vpos = pos[i];
            // At the last point pos[1] is the next point, skipping the duplicate of pos[0].
            Vector3 a = i == max - 1 ? pos[1] : pos[i + 1];
            Vector3 diff = a - vpos;
            Vector3 side = Vector3.Cross(diff, forward);
            var normal = side.normalized;

            //add  length/(2*sin(angle/2))
            Vector3 plus_2 = Vector3.zero;
            Vector3 plus = prevNormal + normal;
            Vector3 pnormal = plus.normalized;

            // Dividing by the sine of the angle between segment and averaged normal keeps the
            // width through turns: a straight run gives 90 degrees and factor 1, a right-angle
            // turn 45 degrees and about 1.41.
            float diffAngle = Vector3.Angle(diff, pnormal);
            float absin = Mathf.Sin(0.017453292f * diffAngle);
            float ablen = 1 / absin;

            switch (Loffset)
            {
                case LineOffset.Centered:
                    {
                        Vector3 plus_1 = prevNormal + normal;
                        plus_2 = plus_1.normalized * lineWidth * 0.5f * ablen;

                        verts[newI * 2 + 0] = vpos - plus_2;
                        verts[newI * 2 + 1] = vpos + plus_2;
                    }
                    break;
                // Inner and Outer offset by the full width along the averaged normal without the
                // miter factor, keeping one edge on the path.
                case LineOffset.Inner:
                    {
                        Vector3 plus_1 = prevNormal + normal;
                        plus_2 = plus_1.normalized * lineWidth;

                        verts[newI * 2 + 0] = vpos - plus_2;
                        verts[newI * 2 + 1] = vpos;
                    }
                    break;
                case LineOffset.Outer:
                    {
                        Vector3 plus_1 = prevNormal + normal;
                        plus_2 = plus_1.normalized * lineWidth;

                        verts[newI * 2 + 0] = vpos;
                        verts[newI * 2 + 1] = vpos + plus_2;
                    }
                    break;
            }


            // flipY swaps which edge of the strip gets V 0.
            if (!flipY)
            {
                uv[newI * 2 + 0] = new Vector2(distance[i], 0);
                uv[newI * 2 + 1] = new Vector2(distance[i], 1);
            }
            else
            {
                uv[newI * 2 + 0] = new Vector2(distance[i], 1);
                uv[newI * 2 + 1] = new Vector2(distance[i], 0);
            }

            prevNormal = normal;

            ++newI;
        }

        // mesh생성
        Mesh mesh = new Mesh();
        mesh.vertices = verts;
        mesh.uv = uv;
        mesh.SetTriangles(triangle, 0);
        mesh.RecalculateBounds();

        return mesh;
    }
}
