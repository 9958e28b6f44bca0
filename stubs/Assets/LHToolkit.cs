// Small working replacements for the store asset's lock puzzles and inventory (LHToolkit), not the
// asset: written from the calls in src/. The puzzles themselves are not played here.
using UnityEngine;

namespace LHToolkit
{
    /// <summary>What the four puzzles share: the tool that opens them, and who opened which container.</summary>
    public abstract class LockPuzzle : MonoBehaviour
    {
        public string requiredTool;
        public Transform lockParent;
        public GameObject activator;
    }

    public class LHLock : LockPuzzle
    {
        public static int requiredToolIndex;
    }

    public class LHSafeLock : LockPuzzle
    {
        public int requiredToolIndex;
    }

    public class LHBombLock : LockPuzzle
    {
        public int requiredToolIndex;
    }

    public class LHPanelLock : LockPuzzle
    {
        public static int requiredToolIndex;

        /// <summary>Closes the puzzle: its object is destroyed.</summary>
        public void Exit()
        {
            Destroy(gameObject);
        }
    }

    public class LHInventory : MonoBehaviour
    {
        [System.Serializable]
        public class Slot
        {
            public string tool;
            public int count;
        }

        public Slot[] inventory = new Slot[0];
    }
}
