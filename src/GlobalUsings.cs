// The game names its input manager both bare and as TELRATO.Input.InputManager; both mean the one class.
global using InputManager = TELRATO.Input.InputManager;
