/*
 * Serializable holder for a single warning message string.
 */
using UnityEngine;

namespace Solleren
{
    [System.Serializable]
    public class WarningMessageClass
    {
        public string Message;
    }
}
