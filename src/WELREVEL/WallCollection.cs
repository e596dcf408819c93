/*
 * Holds the world's walls as a plain list. AddWallRange adds the other collection's Wall objects
 * themselves, not copies, and RemoveWallRange removes the first matching entry for each wall in
 * the other collection.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace WELREVEL {
    class WallCollection {

        public List<Wall> WallList = new List<Wall>();


        public void AddWall(Wall wall) {
            WallList.Add(wall);
        }
        public void AddWall(Vector2 v1, Vector2 v2) {
            WallList.Add(new Wall(v1, v2));
        }

        public void AddWallRange(WallCollection wallCollection) {
            WallList.AddRange(wallCollection.WallList);
        }


        public void RemoveWall(Wall wall) {
            WallList.Remove(wall);
        }
        public void RemoveWallRange(WallCollection wallCollecton) {
            foreach (Wall wall in wallCollecton.WallList)
                WallList.Remove(wall);
        }
    }
}
