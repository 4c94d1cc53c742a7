/*
 * Switches its GameObject off on any frame where its position falls outside the main camera's
 * view, using the same viewport-and-facing test as PlaneControl.
 */
using UnityEngine;

public class PlaneModuleControl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 判断物体空间位置是否在镜头内
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    private bool IsInView(Vector3 worldPos)
    {
        Transform camTransform = Camera.main.transform;
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTransform.position).normalized;

        float dot = Vector3.Dot(camTransform.forward, dir);

        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
            return true;
        else
            return false;
    }

    // Update is called once per frame
    void Update()
    {
        // No state is kept, so an object that is off screen on its first Update is switched off at
        // once.
        if (!IsInView(transform.position))
        {
            transform.gameObject.SetActive(false);
        }
    }

}
