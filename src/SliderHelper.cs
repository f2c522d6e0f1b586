using UnityEngine.UI;

public static class SliderHelper
{
    //Sets a slider's value, raising onValueChanged only when notify is true
    public static void Set(Slider slider, float value, bool notify)
    {
        if (notify)
        {
            slider.value = value;
        }
        else
        {
            slider.SetValueWithoutNotify(value);
        }
    }
}
