/*
 * Rotates a serialized child transform about Z by an angle taken from the "scrollbar_starttime"
 * parameter. The angle is stored so that Init reapplies it.
 */
using UnityEngine;



public class SuidepostSripts : SceneItemBase
{
    /// <summary>
    /// Last angle applied; it starts at 0, so Init with no parameter sets the child to 0 degrees.
    /// </summary>
    private float rotationAngle;
    [SerializeField]
    private Transform suidepostTransform;
    /// <summary>
    /// 初始化调用
    /// </summary>
    protected override void Init() {
        base.Init();
        RotationAngle(rotationAngle);
    }
    /// <summary>
    /// 带入数据格式值函数
    /// </summary>
    /// <param name="values">格式参数</param>
    protected override void UpdateParameter(System.Collections.Generic.List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue metaValue = values.Find(v => v.tag == "scrollbar_starttime");
        if (metaValue != null)
        {
            // float.Parse throws if the value is not numeric.
            RotationAngle(float.Parse(metaValue.value));
        }
    }
    /// <summary>
    /// 旋转角度方法
    /// </summary>
    /// <param name="angle">角度</param>
    private void RotationAngle(float  angle)
    {
        rotationAngle = angle;
        // The angle is negated, so a value of 30 sets local Z to -30.
        suidepostTransform.localEulerAngles = new Vector3(0,0,-angle);
    }

    /// <summary>
    ///当关卡完成启动时
    /// </summary>
    public override void HoldOn()
    {
        base.HoldOn();
    }
    /// <summary>
    /// 当关卡完成停止时
    /// </summary>
    public override void HoldOff()
    {
        base.HoldOff();
    }
  }
