/*
 * Widens the orthographic camera on narrow screens so that at least devWidth units fit across;
 * wider screens are left as they are.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
    private float devHeight = 12.8f;
    private float devWidth = 7.2f;

    void Start()
    {
        //求orthographicSize在视窗中的总的宽度，即让相机在横向显示7.2个单位
        float ortho = GetComponent<Camera>().orthographicSize;
        float ratio = (float)Screen.width / Screen.height;
        float width = ortho * 2 * ratio;
        if (width < devWidth)
        {//说明横向宽度被拉长,需要调整orthographicSize为width=7.2时的值
            // For example, size 6.4 at 1080x2400 gives ratio 0.45 and width 5.76, which is below
            // 7.2, so the size becomes 7.2 / 0.9 = 8.
            ortho = devWidth / (2 * ratio);
            GetComponent<Camera>().orthographicSize = ortho;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
