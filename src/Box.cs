/*
 * Describes an axis-aligned rectangle by its centre and full size, using only x and y. Every test
 * compares half-extents. IsInBox checks a point, IsColliding checks overlap with touching edges
 * counted, and IsInside checks that this box lies wholly within another.
 * FindClossestPositionInside moves this box's centre so the box fits inside a container.
 */
using UnityEngine;
[System.Serializable]
public struct Box
{
    public int id;
    public Vector3 position;
    public Vector3 size;

    public Box(int id, Vector3 pos, Vector3 size)
    {
        this.id = id;
        position = pos;
        this.size = size;
    }
    
    public bool IsInBox(Vector3 pos)
    {
        return pos.x >= position.x - size.x / 2 && pos.x <= position.x + size.x / 2 && pos.y >= position.y - size.y / 2 && pos.y <= position.y + size.y / 2;
    }
    
    public bool IsColliding(Box box)
    {
        return box.position.x + box.size.x / 2 >= position.x - size.x / 2 && box.position.x - box.size.x / 2 <= position.x + size.x / 2 && box.position.y + box.size.y / 2 >= position.y - size.y / 2 && box.position.y - box.size.y / 2 <= position.y + size.y / 2;
    }
    
    public bool IsInside(Box box)
    {
        return box.position.x + box.size.x / 2 >= position.x + size.x / 2 && box.position.x - box.size.x / 2 <= position.x - size.x / 2 && box.position.y + box.size.y / 2 >= position.y + size.y / 2 && box.position.y - box.size.y / 2 <= position.y - size.y / 2;
    }
    
    /// <summary>
    /// Each axis is clamped on the high side, then the low side, so a box wider than the container
    /// ends up aligned to the container's low edge. Example: a container centred at 0 with width 10
    /// and this box 2 wide at x 6 gives a right edge of 7, which is beyond 5, so x becomes 4.
    /// </summary>
    public Vector2 FindClossestPositionInside(Box box, Vector2 position)
    {
        if (!(box.position.x + box.size.x / 2 >= position.x + size.x / 2))
        {
            position.x = box.position.x + box.size.x / 2 - size.x / 2;
        }
        if (!(box.position.x - box.size.x / 2 <= position.x - size.x / 2))
        {
            position.x = box.position.x - box.size.x / 2 + size.x / 2;
        }
        if (!(box.position.y + box.size.y / 2 >= position.y + size.y / 2))
        {
            position.y = box.position.y + box.size.y / 2 - size.y / 2;
        }
        if (!(box.position.y - box.size.y / 2 <= position.y - size.y / 2))
        {
            position.y = box.position.y - box.size.y / 2 + size.y / 2;
        }
        return position;
    }
    
    public Vector2 FindClossestPositionInside(Box box)
    {
        return FindClossestPositionInside(box, this.position);
    }
}
