/*
 * Battle mode select buttons implement a single parameterless SetUp method.
 */
using TALNENIX.Common;
using UnityEngine;

namespace TALNENIX.UI
{
    public interface IBattleModeSelectButton
    {
        void SetUp();
    }
}
