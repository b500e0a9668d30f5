//! A widget (button) that an InputFreezer panel tells about itself, so that an exclusive click can freeze the panel.
public interface IInputFreezerWidget {
	//! Sets the panel the widget belongs to.
	void SetPanel(InputFreezer a_parent);
}
