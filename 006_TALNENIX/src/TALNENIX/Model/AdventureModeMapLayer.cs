/*
 * Per-layer settings read by the map generator: a default node, a random gap from the previous
 * layer, column spacing, a position jitter scale, and the chance of leaving a node without the
 * default.
 */
using MyBox;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class AdventureModeMapLayer
    {
        [Tooltip("할당되어 있으면 기본 노드로 사용 그렇지 않으면 랜덤한 노드를 서버에서 가져옵니다.")]
        public AdventureModePossibleMapNode defaultNode;
        [Tooltip("이전 레이어와의 최소, 최대 거리")]
        public MinMaxFloat distanceFromPreviousLayer;
        [Tooltip("이 레이어에서 노드 사이의 거리")]
        public float nodesApartDistance;
        [Tooltip("1에 가까울수록 좀 더 랜덤화된 위치에 노드를 생성")]
        public float randomizePosition;
        [Tooltip("랜덤한 노드를 얻을 확률, 그렇지 않으면 기본 노드 할당")]
        public float randomizeNodes;
    }
}
