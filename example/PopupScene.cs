using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The popup canvas that every scene brings; NeverDestroyObject keeps the first across scenes.</summary>
    public static class PopupScene
    {
        public static void Create()
        {
            var canvas = Add<PopupCanvas>("PopupCanvas");
            canvas.gameObject.AddComponent<NeverDestroyObject>();
            var root = canvas.transform;

            var message = Add<SystemMessagePanel>("SystemMessagePanel", root);
            message.targetObject = Obj("SystemMessage", message.transform);
            message.showText = Text("Message", message.targetObject.transform);
            message.buttonObject = Button("PressCloseButton", message.targetObject.transform, message.PressCloseButton).gameObject;
            message.buttonText = Text("Label", message.buttonObject.transform);

            var confirm = Add<SystemInputConfirmPanel>("SystemInputConfirmPanel", root);
            confirm.targetObject = Obj("InputConfirm", confirm.transform);
            var box = confirm.targetObject.transform;
            confirm.contentText = Text("Content", box);
            confirm.contentInputField = Add<InputField>("Input", box);
            confirm.inputPlaceHolderText = Text("PlaceHolder", confirm.contentInputField.transform);
            confirm.okButtonObject = Button("PressOKButton", box, confirm.PressOKButton).gameObject;
            confirm.confirmButtonObject = Button("PressConfirmButton", box, confirm.PressConfirmButton).gameObject;
            confirm.closeButtonObject = Button("PressCloseButton", box, confirm.PressCloseButton).gameObject;

            var loading = Add<LoadingBarPanel>("LoadingBarPanel", root);
            loading.targetObject = Obj("LoadingBar", loading.transform);
            loading.loadingSlider = Slider("Progress", loading.targetObject.transform);
            loading.lodingText = Text("Percent", loading.targetObject.transform);

            Set(canvas, "loadingBarPanel", loading);
            Set(canvas, "systemMessagePanel", message);
        }
    }
}
