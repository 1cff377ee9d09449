using System;

namespace Gardenor.WpsPlugin.Common
{
    //墨迹图片信息的序列化类
    [Serializable()]
    public class InkInfomation
    {
        //存储路径
        public string InkPngPath { set; get; } = "";

        //墨迹在屏幕上的x
        public float InkXPosition { set; get; }

        //墨迹在屏幕上的y
        public float InkYPosition { set; get; }

        //墨迹图片的宽
        public float InkPngWidth { set; get; }

        //墨迹图片的高
        public float InkPngHeight { set; get; }
    }
}
