// Stand-in for LoopScrollRect (UnityEngine.UI.LoopScrollRect of the LoopScrollRect package): a list that fills its content with pooled cells. No viewport: every cell from the offset on is shown.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public RectTransform content;
        readonly List<Transform> cells = new List<Transform>();

        // Returns the cells to the pool, then shows cells offset..totalCount-1, each told its index by
        // the ScrollCellIndex message.
        public void RefillCells(int offset = 0)
        {
            foreach (var c in cells) prefabSource.ReturnObject(c);
            cells.Clear();
            for (int i = offset; i < totalCount; i++)
            {
                Transform c = prefabSource.GetObject().transform;
                c.SetParent(content, false);
                cells.Add(c);
                c.SendMessage("ScrollCellIndex", i);
            }
        }
    }
}
