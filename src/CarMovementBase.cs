/*
 * Holds the car body and the gas and running flags that subclasses share; subclasses supply the
 * engine, gas, gear and per-frame behaviour, and reset clears both flags so the car starts idle.
 */
using UnityEngine;

public abstract class CarMovementBase
{
    protected GameObject m_CarBodyParent;
    protected bool m_GasPressed;
    protected bool m_Running;

    public CarMovementBase(GameObject carBodyParent)
    {
        m_CarBodyParent = carBodyParent;
    }

    public void reset()
    {
        m_GasPressed = false;
        m_Running = false;
    }

    public void startRunning()
    {
        m_Running = true;
    }

    public abstract void updateCar(float time);
    public abstract void startEngine();
    public abstract void pressGas(bool state);
    public abstract void shiftGear();
    public abstract bool isEngineStarted();
}
