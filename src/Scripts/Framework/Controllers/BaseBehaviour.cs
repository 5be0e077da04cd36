using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// ゲーム内の全ての Behaviour のベースクラス.
    /// </summary>
    public abstract class BaseBehaviour : MonoBehaviour
    {
    }
}
