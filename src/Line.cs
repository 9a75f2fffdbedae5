/*
 * Moves a point along a path of node positions taken when the Line is built. MoveToNextNode steps
 * CurPos toward NodeList[NextNode] by maxDistanceDelta per call; when it arrives, GetNextNode
 * picks the next index according to mode. stop freezes the movement, and finish marks that the
 * path is done. GetClosestEndNode and GetClosestNode choose where to rejoin the path. ResetPos
 * puts the index state back to the start but leaves the Line stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line
{
    public enum Mode
    {
        Once,
        PingPang,
        Loop
    }

    /// <summary>
    /// Defaults to Once, the first enum value.
    /// </summary>
    public Mode mode;

    public bool stop;

    public List<Vector3> NodeList;

    public int NextNode;

    public Vector3 CurPos;

    /// <summary>
    /// +1 walks toward higher indices, -1 toward lower ones.
    /// </summary>
    int direction = 1;

    public float maxDistanceDelta = 0.03f;

    /// <summary>
    /// Set when the last node is reached; nothing here clears it, ResetPos included.
    /// </summary>
    public bool end;

    public bool finish;

    /// <summary>
    /// Set true when node 0 is reached; the constructor and ResetPos clear it.
    /// </summary>
    public bool begain = true;

    public Line(GameObject[] nodes)
    {
        NodeList = new List<Vector3>();
        foreach (var node in nodes)
        {
            NodeList.Add(node.transform.position);
        }

        // Node 0 is taken as the start, so the first target is node 1. This needs at least two
        // nodes.
        NextNode = 1;
        begain = false;
    }

    public Vector3 MoveToNextNode()
    {
        if (stop)
        {
            return CurPos;
        }

        CurPos = Vector3.MoveTowards(CurPos, NodeList[NextNode], maxDistanceDelta);
        // Arriving means getting within maxDistanceDelta. Example: at 0.03 per call, a node 1 unit
        // away is reached after 33 calls, leaving 0.01.
        if (Vector3.Distance(CurPos, NodeList[NextNode]) < maxDistanceDelta)
        {
            GetNextNode();
        }

        return CurPos;
    }

    void GetNextNode()
    {
        if (NextNode == NodeList.Count - 1)
        {
            end = true;
            // At the last node, Once stops; PingPang and Loop turn back toward node 0.
            switch (mode)
            {
                case Mode.Once:
                    stop = true;
                    finish = true;
                    break;
                case Mode.PingPang:
                case Mode.Loop:
                    direction = -1;
                    NextNode += direction;
                    break;
                default:
                    break;
            }
        }
        else if (NextNode == 0)
        {
            begain = true;
            // At node 0, PingPang stops, while Loop and Once head forward again, so Loop keeps
            // going back and forth.
            switch (mode)
            {
                case Mode.PingPang:
                    stop = true;
                    finish = true;
                    break;
                case Mode.Once:
                case Mode.Loop:
                    direction = 1;
                    NextNode += direction;
                    break;
                default:
                    break;
            }
        }
        else
        {
            NextNode += direction;
        }
    }

    public int GetClosestNode()
    {
        float distance = 0;
        // Starts from whichever end is nearer to CurPos. It returns the last index, in list order,
        // that lies on the same side of CurPos as that end and is nearer than the end, or the end
        // itself if no index qualifies. distance stays fixed during the loop.
        int ClosestNode = Vector3.Distance(CurPos, NodeList[0]) > Vector3.Distance(CurPos, NodeList[NodeList.Count - 1]) ? (NodeList.Count - 1) : 0;
        int NextClosestNode = ClosestNode;
        distance = Vector3.Distance(CurPos, NodeList[ClosestNode]);
        for (int i = 0; i < NodeList.Count; i++)
        {
            if (Vector3.Dot(NodeList[ClosestNode] - CurPos, NodeList[i] - CurPos) > 0)
            {
                if (Vector3.Distance(CurPos, NodeList[i]) < distance)
                    NextClosestNode = i;
            }
        }
        return NextClosestNode;
    }

    /// <summary>
    /// Picks the end nearer to pos and sets direction to lead away from it. It then moves inward
    /// while a raycast from pos toward the current node hits something, so NextNode becomes the
    /// first node in that order with a clear line of sight.
    /// </summary>
    public void GetClosestEndNode(Vector3 pos)
    {
        int i;
        if (Vector3.Distance(pos, NodeList[0]) > Vector3.Distance(pos, NodeList[NodeList.Count - 1]))
        {
            i = NodeList.Count - 1;
            direction = -1;
        }
        else {
            i = 0;
            direction = 1;
        }

        // If every node is blocked, it stops at the far end.
        while (i + direction >= 0 && i + direction < NodeList.Count && Physics.Raycast(pos, NodeList[i] - pos, Vector3.Distance(pos, NodeList[i])))
        {
            i += direction;
        }
        NextNode = i;
    }

    public void Stop()
    {
        stop = true;
    }

    public void Resume()
    {
        stop = false;
    }

    /// <summary>
    /// Leaves stop true, so Resume is needed before MoveToNextNode moves the point again. CurPos,
    /// end and mode are not reset.
    /// </summary>
    internal void ResetPos()
    {
        NextNode = 1;
        stop = true;
        begain = false;
        finish = false;
        direction = 1;
        maxDistanceDelta = 0.03f;
    }
}
