/*
 * Map pickup that spins and bobs until the current player comes close enough, then applies its
 * reward and destroys itself. Start launches one coroutine that flips the bob direction every
 * 0.125 seconds and, unless the view is unlimited, another that destroys the object after
 * _itemViewTimeForSec. Each Update moves the item and tests the player's distance. On contact,
 * _closed stops further updates and CreateRewardItem uses the item's base data to spawn its effect
 * and play its sound. It then heals the player, raises weapon damage for _itemActiveTimeSec, or
 * grants money.
 */
using System.Collections;
using UnityEngine;
using TELRATO.Contents.UI;

namespace TELRATO
{
  public class SpItemObject : MonoBehaviour
  {
    public bool _isUnlimitedIView = false;
    public ItemElem _ItemElem;
    public float _itemRadiusInMap = 20F;
    public float _itemVerticalMoveDistInMap = 5F;
    public float _ItemRotaryMoveDistInMap = 5F;
    public float _itemCognRangeInMap = 40F;
    public float _itemDistBetCognRange = 60F;
    public float _itemViewTimeForSec = 5F;
    public float _itemActiveTimeSec = 10F;

    private float _radius = 0;
    private bool moveUp = true;
    private bool _closed = false;

    private void Start()
    {
      if (!_isUnlimitedIView)
        StartCoroutine(Disable());
      StartCoroutine(ChangeMoveUpDown());
      // The pickup radius is a tenth of _itemCognRangeInMap, so the default of 40 gives 4.
      _radius = _itemCognRangeInMap / 10F;
      _closed = false;
    }

    private void Update()
    {
      if (_closed)
        return;

      // Rotation is applied per frame without deltaTime, so spin speed follows frame rate; the
      // vertical move is scaled by deltaTime.
      transform.Rotate(new Vector3(0, _ItemRotaryMoveDistInMap, 0));
      if (moveUp)
        transform.Translate(new Vector3(0, _itemVerticalMoveDistInMap * Time.deltaTime));
      else
        transform.Translate(new Vector3(0, -_itemVerticalMoveDistInMap * Time.deltaTime));

      CheckIntersect();
    }

    private void CheckIntersect()
    {
      var curPlayer = GameManager.instance.GetCurPlayer();
      if (curPlayer != null)
      {
        // Distance minus the player's boundradius must fall below _radius: players 10 apart with a
        // boundradius of 7 give 3, which is inside the default radius of 4.
        if ((Vector3.Distance(curPlayer.transform.position, transform.position) - curPlayer.boundradius) < _radius)
        {
          CreateRewardItem();
        }
      }
    }

    private void CreateRewardItem()
    {
      // Set before loading, so Update stops checking. If the effect does not load, no reward is
      // applied and the object stays until Disable destroys it.
      _closed = true;
      var prefabEffect = ResourceManager.instance.LoadResource<GameObject>(TableManager.instance.itemBaseTable.Find(_ItemElem.ItemIndex).Effect);
      if (prefabEffect != null)
      {
        prefabEffect.transform.position = transform.position;
        prefabEffect.transform.localRotation = Quaternion.identity;
        ItemBaseData data = TableManager.instance.itemBaseTable.Find(_ItemElem.ItemIndex);
        SoundManager.instance.Play(data.Sound, EAudioGroup.Sound);

        TELRATO.SmallTask.Task addTask = null;
        switch ((EMapItemEffect)_ItemElem.effect)
        {
          case EMapItemEffect.HpRecovery:
            addTask = new TELRATO.SmallTask.Units.UnitHPTypeB(GameManager.instance.GetCurPlayer(), data.ItemEffectValue);
            TSingleton<ContentsManager>.instance._systemMsgUI.Message(TableManager.instance.language.GetLanguage(EStrIndex.ITEM_GET_MESSAGE_HP));
            break;
          case EMapItemEffect.AttackPowerUp:
            TSingleton<ContentsManager>.instance._systemMsgUI.Message(TableManager.instance.language.GetLanguage(EStrIndex.ITEM_GET_MESSAGE_ATTACK));
            TSingleton<ContentsManager>.instance._vrHudUI.OnDamageEffect();
            addTask = new TELRATO.SmallTask.Players.PlayerAllWeaponDamageTask(GameManager.instance.GetCurPlayer(), data.ItemEffectValue, _itemActiveTimeSec);
            break;
          case EMapItemEffect.AddDollar_1:
          case EMapItemEffect.AddDollar_2:
          case EMapItemEffect.AddDollar_3:
            GameManager.instance._getItemMoney += data.ItemEffectValue;
            ItemManager.instance.CreateMoney(EItemType.Dollar, data.ItemEffectValue);
            TSingleton<ContentsManager>.instance._systemMsgUI.Message(data.ItemEffectValue.ToString() + TableManager.instance.language.GetLanguage(EStrIndex.ITEM_GET_MESSAGE_Dollar));
            break;
        }
        if (addTask != null)
        {
          GameManager.instance.GetCurPlayer().AddTask(addTask);
        }

        Destroy(gameObject);
      }
    }

    private IEnumerator ChangeMoveUpDown()
    {
      while (gameObject != null)
      {
        yield return new WaitForSeconds(0.125F);
        moveUp = !moveUp;
      }
    }

    private IEnumerator Disable()
    {
      yield return new WaitForSeconds(_itemViewTimeForSec);
      Destroy(gameObject);
    }
  }
}
