using UnityEngine;
using Xunit;

public class ControlPanelTests : EngineTest
{
    [Fact]
    public void HoldDownButtonPaintedByThePanelHoldsItsObjectOnWhilePressed()
    {
        var door = Make<Interactable>();
        var panel = Panel(Prefab<HoldDownButton>(typeof(RectTransform)), 1, 0, door);
        Host.Frame();
        var button = Painted<HoldDownButton>(panel);
        Assert.False(door.IsActive);

        Host.PointerDown(button.gameObject);
        Assert.True(door.IsActive);
        Host.PointerUp(button.gameObject);
        Assert.False(door.IsActive);
    }
}
