/*
 * Computes an attribute value by passing it through a chain of modifier units. AttributeData seeds
 * the chain with a plain head unit holding the base value. GetValue feeds a value into the head,
 * each unit applies its calculation and hands the result to its next unit, and the last unit's
 * output is returned. Plus adds, Multiplication multiplies, and Fixed replaces the value and stops
 * the chain. AttributeConnector appends multiplication units at the tail and places every other
 * unit through the base connector.
 */
namespace TELRATO
{
  using System;

  public class AttributeUnit : Decorator<AttributeUnit>
  {
    public enum ECalculationType
    {
      None           = 0,
      Plus           = 1,
      Multiplication = 3,
      Fixed          = 5,
    }

    protected AttributeData _attributeData;
    protected Func<float, float> _caculater;
    protected Func<float, float> _returnFunc;

    public ECalculationType _CalculationType { get; protected set; }
    public float _Value { get; protected set; }

    public AttributeUnit(float value)
    {
      _Value            = value;
      _CalculationType  = ECalculationType.None;
      _returnFunc       = ReturnNext;
    }

    /// <summary>
    /// Starts from the given value or, when none is given, this unit's own _Value. For example, a
    /// head of 10 followed by Plus 5 and then Multiplication 2 yields 30.
    /// </summary>
    public float GetValue(float? value = null)
    {
      float returnValue = _Value;
      if (value != null)
        returnValue = value.Value;
      if (_caculater != null)
        returnValue = _caculater(returnValue);
      return _returnFunc(returnValue);
    }

    public void SetValue(float value)
    {
      _Value = value;
    }

    public void SetOwner(AttributeData data)
    {
      _attributeData = data;
    }

    /// <summary>
    /// Unlinks this unit from the AttributeData it was added to; a unit that was never added is
    /// left alone.
    /// </summary>
    public void Release()
    {
      if (_attributeData != null)
      {
        _attributeData.RemoveUnit(this);
      }
    }

    protected float ReturnNext(float value)
    {
      if (GetNext() != null)
        return GetNext().GetValue(value);
      return value;
    }

    public class Plus : AttributeUnit
    {
      public Plus(float v) : base(v)
      {
        _caculater       = CaculatePlus;
        _CalculationType = AttributeUnit.ECalculationType.Plus;
      }

      protected float CaculatePlus(float value) // 계산에 대한 함수
      {
        return value + _Value;
      }
    }

    public class Multiplication : AttributeUnit
    {
      public Multiplication(float v) : base(v)
      {
        _caculater       = CaculateMultiplication;
        _CalculationType = AttributeUnit.ECalculationType.Multiplication;
      }

      protected float CaculateMultiplication(float value) // 계산에 대한 함수
      {
        return value * _Value;
      }
    }

    /// <summary>
    /// Returns its own _Value whatever the input and, through ReturnFixed, never calls the next
    /// unit, so every unit after a Fixed is skipped.
    /// </summary>
    public class Fixed : AttributeUnit
    {
      public Fixed(float v) : base(v)
      {
        _caculater       = CaculateFixed;
        _CalculationType = AttributeUnit.ECalculationType.Fixed;
        _returnFunc      = ReturnFixed;
      }

      protected float CaculateFixed(float value) // 계산에 대한 함수
      {
        return _Value;
      }

      protected float ReturnFixed(float value)
      {
        return value;
      }
    }
  }

  public class AttributeConnector : DecoratorConnector<AttributeUnit>
  {
    public AttributeConnector() { }

    /// <summary>
    /// Multiplication walks from _Head to the unit with no next and links the new unit there, so it
    /// applies after everything already chained.
    /// </summary>
    public override void Connect(AttributeUnit decorator)
    {
      if (decorator != null)
      {
        switch (decorator._CalculationType)
        {
          case AttributeUnit.ECalculationType.Multiplication:
            AttributeUnit currentAttribute = _Head;
            while (currentAttribute != null)
            {
              if (currentAttribute.GetNext() == null)
                break;
              currentAttribute = currentAttribute.GetNext();
            }
            currentAttribute.SetNext(decorator);
            // Clears the appended unit's own link so it stays the tail.
            decorator.SetNext(null);
            break;
          default:
            base.Connect(decorator);
            break;
        }
      }
    }
  }

  public class AttributeData
  {
    protected AttributeConnector _connector = new AttributeConnector();

    public AttributeData(float value)
    {
      _connector.Create(new AttributeUnit(value));
    }

    public void AddUnit(AttributeUnit unit)
    {
      // Units already connected are skipped, so adding one twice has no effect. The owner is
      // recorded so Release can unlink the unit.
      if (!_connector.IsConnect(unit))
      {
        unit.SetOwner(this);
        _connector.Connect(unit);
      }
    }

    public void RemoveUnit(AttributeUnit unit)
    {
      _connector.RemoveConnect(unit);
    }

    public float GetValue(float? value = null)
    {
      if (value != null)
        return _connector._Head.GetValue(value.Value);
      return _connector._Head.GetValue();
    }

    public void SetValue(float value)
    {
      _connector._Head.SetValue(value);
    }

    /// <summary>
    /// Returns the head's stored base without applying any modifier.
    /// </summary>
    public float GetHeadValue()
    {
      return _connector._Head._Value;
    }
  }
}
