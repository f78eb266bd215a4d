// Stand-in for the Unity engine: the EventSystem (pointer state fed by the host), scene loading
// (asks the host to build the scene again), Unity Analytics (events are logged) and the ad service
// (no ad network is reachable: IsReady is false unless a test's own call sets it).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        // Set by the host: the pointer is over a UI element.
        public bool pointerOverUI;

        private void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (pointerOverUI)
            {
                raycastResults.Add(new RaycastResult { gameObject = gameObject });
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestedScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> parts = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> kv in eventData)
                {
                    parts.Add(kv.Key + "=" + kv.Value);
                }
            }
            Debug.Log("Analytics " + customEventName + " {" + string.Join(", ", parts) + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool ready;
        private static ShowResult result = ShowResult.Failed;

        // For tests only: makes an ad ready and chooses what a shown video reports.
        public static void SetReadyForTest(bool isReady, ShowResult showResult)
        {
            ready = isReady;
            result = showResult;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show()
        {
            Debug.Log("Advertisement shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement " + placementId + " shown");
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
