/*
 * Holds one side's key bindings and side flag, and derives side-dependent values from them. These
 * are the server index, the battle info for that side, and mirrored rotations for effects and
 * bullets. Keys are set by the constructor and can be rebound through the properties.
 */
using UnityEngine;
using Define;
using System;

public class Operation
{
    [SerializeField]
    public bool isLeft;
    public Operation(KeyCode move, KeyCode up, KeyCode down, bool isLeft)
    {
        this.isLeft = isLeft;
        moveKey = move;
        upKey = up;
        downKey = down;
        move = KeyCode.None;
    }

    public bool clientMove;
    public DateTime LastMovePost;
    public int ServerLeft
    {
        get
        {
            // Gives 0 when this operation's side equals the local side in CrossScene and 1
            // otherwise. For example, a left operation on a right-side client gives 1.
            return CrossScene.isLeft == isLeft ? 0 : 1;
        }
    }
    public BattleInfo battleInfo
    {
        get
        {
            // Chooses by this operation's own side, not by the local side.
            return isLeft ? CrossScene.LeftInfo : CrossScene.RightInfo;
        }
    }
    public int move_;
    public int move
    {
        get
        {
            return move_;
        }
        set
        {
            move_ = value;
        }
    }
    private KeyCode moveKey;
    private KeyCode upKey;
    private KeyCode downKey;
    public KeyCode MoveKey
    {
        get
        {
            return moveKey;
        }
        set
        {
            moveKey = value;
        }
    }
    public KeyCode UpKey
    {
        get
        {
            return upKey;
        }
        set
        {
            upKey = value;
        }
    }
    public KeyCode DownKey
    {
        get
        {
            return downKey;
        }
        set
        {
            downKey = value;
        }
    }
    public Quaternion GetEffectEuler(Vector3 vec)
    {
        if (isLeft)
        {
            // The left side is turned 180 degrees around Y with its Z angle negated, so it faces
            // the other way. With vec.z at 30, the left side gets (0, 180, -30) and the right side
            // gets (0, 0, 30). Only vec.z is used.
            return Quaternion.Euler(0, 180, -vec.z);
        }
        else
        {
            return Quaternion.Euler(0, 0, vec.z);
        }
    }
    public Quaternion GetBulletEuler(Vector3 vec)
    {
        if (isLeft)
        {
            // Same mirroring as GetEffectEuler.
            return Quaternion.Euler(0, 180, -vec.z);
        }
        else
        {
            return Quaternion.Euler(0, 0, vec.z);
        }
    }
}
