using System.Collections.Generic;
using UnityEngine;

namespace MyTool
{
    /// <summary>
    /// 检测鼠标位置下的2D碰撞体
    /// </summary>
    public static class RayCaster
    {
        //鼠标下最上面的物体，没有则为null
        public static Transform CheckKickCollider()
        {
            Collider2D hit = Physics2D.OverlapPoint(MouseWorldPoint());
            if (hit == null)
            {
                return null;
            }
            return hit.transform;
        }

        //鼠标下所有的物体
        public static List<Transform> CheckAllCollider()
        {
            List<Transform> hits = new List<Transform>();
            foreach (Collider2D hit in Physics2D.OverlapPointAll(MouseWorldPoint()))
            {
                hits.Add(hit.transform);
            }
            return hits;
        }

        static Vector2 MouseWorldPoint()
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            return new Vector2(point.x, point.y);
        }
    }
}
