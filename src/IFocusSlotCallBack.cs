/// <summary>
/// Told when a focus animation started by uiPlayMainHud.AnimateUseFocus ends or is interrupted.
/// </summary>
public interface IFocusSlotCallBack {
	void FocusSlotAnimateFinish(SlotSystemBase _slotSystem);
	void FocusSlotAnimateInterrupt();
}
