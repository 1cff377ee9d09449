namespace Gardenor.Welnovo
{
    /// <summary>
    /// Hands the current pen's tip state on to the virtual stylus driver as a pen message.
    /// </summary>
    internal sealed class WelnovoMessage
    {
        /// <summary>
        /// 笔消息单例
        /// </summary>
        public static WelnovoMessage Instance { get; } = new WelnovoMessage();

        private readonly DeviceService deviceService = DeviceService.Default;

        private WelnovoMessage()
        {
        }

        /// <summary>
        /// 发送笔消息（无压力值）
        /// </summary>
        /// <param name="tipDown">笔尖是否按下</param>
        public bool SendPenMessage(bool tipDown)
        {
            return SendPenMessage(tipDown, 0);
        }

        /// <summary>
        /// 发送笔消息：笔尖抬起时压力值为0
        /// </summary>
        /// <param name="tipDown">笔尖是否按下</param>
        /// <param name="pressure">笔压力值</param>
        public bool SendPenMessage(bool tipDown, ushort pressure)
        {
            return deviceService.SendPenMessage(false, tipDown ? pressure : (ushort)0);
        }
    }
}
