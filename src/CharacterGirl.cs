/*
 * A bomb-throwing character: the skill lobs a growing bomb forward, and ending the skill detonates
 * it with a 1.5-unit circle query. The blast notifies bomb listeners, switches broken blocks and
 * water, and pushes non-player rigidbodies away. goBomb links the two skill calls and is cleared
 * after detonation. It also spawns dust while running or jumping and a soul effect on death.
 */
using UnityEngine;

public class CharacterGirl : CharacterBase
{
    private GameObject goBomb;
    private GameObject effect;
    private AudioClip audioClip;
    /// <summary>
    /// Accumulates frame time only while moving sideways, so run dust appears about every 0.5 s of
    /// running.
    /// </summary>
    private float runTime;
    public override void PlayerInit()
    {
        base.PlayerInit();
        // The explosion clip is loaded once at init and reused for each detonation.
        audioClip = AssetManager.Instance.LoadAudioClip("Audio_explosion");
    }


    protected override void OnCharacterDead()
    {
        base.OnCharacterDead();
        mHContoller.ChangeAnimatorClip("dead");
        // effect is non-null only while an earlier soul effect still exists, so a second death
        // within its 2 s lifetime spawns no new one.
        if (effect) return;
        GameObject res = AssetManager.Instance.LoadGameObject("Effect_Soul", "Effect/Effect_Soul");
        effect = Instantiate( res);
        effect.transform.position = transform.position;
        Destroy(effect, 2f);
    }

     protected override bool ExecuteSkill()
    {
        // The spawn-area check runs before the ground check; only its failure shows a tip.
        if (!HasFrontBackTarget())
        {
            UserGuide.instance.ShowTips("当前位置无法释放技能");
            return false;
        }
        if (!mHContoller.isGround)
            return false;
        mHContoller.ChangeAnimatorClip("dou");
        mHContoller.ControllOFF();
        mHContoller.PlayAnimation("use", 1);
        // The bomb spawns 0.15 s into the throw animation, and control returns 0.2 s after that,
        // 0.35 s in total.
        StartCoroutine(HTimer.Timing(0.15f, () =>
        {
            GenerateBomb();
            StartCoroutine(HTimer.Timing(0.2f,()=> {
                mHContoller.ControllON();
                mHContoller.ChangeAnimatorClip("idle");
            }));
        }));
        return true;
    }

    private void GenerateBomb()
    {
        GameObject targetPre = AssetManager.Instance.LoadGameObject("Bomb");
        goBomb = Instantiate(targetPre);
        goBomb.transform.localScale = Vector3.one * 0.5f;
        // The scale tween runs on InitGame.Instance's coroutine and checks goBomb each step,
        // because the bomb can be destroyed mid-tween.
        InitGame.Instance.StartCoroutine(HTimer.InTimingPa(0.4f, (t) =>
        {
            if (goBomb != null)
            {
                goBomb.transform.localScale = Vector3.Lerp(Vector3.one * 0.4f, Vector3.one * 0.9f, t / 0.4f);
            }
        }));
        // A zero horizontal direction is treated as right: the bomb starts 0.6 units sideways and
        // 0.5 above, plus direction.y.
        goBomb.transform.position = transform.position + new Vector3((mHContoller.direction.x == 0 ? 1 : mHContoller.direction.x) * 0.6f,
            mHContoller.direction.y) + Vector3.up * 0.5f;
        // Facing right gives (1,0)+(0,1) scaled by 150, a 45° throw of force (150,150).
        goBomb.GetComponent<Rigidbody2D>().AddForce(((mHContoller.direction.x == 0 ? Vector2.right : mHContoller.direction) + Vector2.up) * 150f);
    }

    protected override bool ExecuteSkillEnd()
    {
        // With no bomb out, ending the skill still succeeds and does nothing.
        if (goBomb == null) return true;
        GameObject targetPre = AssetManager.Instance.LoadGameObject("E_Fish", "Effect/E_Fish");
        GameObject goEffect = Instantiate(targetPre);
        goEffect.transform.position = goBomb.transform.position;
        AudioManager.Instance.PlayAudioClip(audioClip);
        // If a CharacterGirl sits under the bomb's hierarchy, this character unparents itself so
        // Destroy(goBomb) does not take it along.
        if (goBomb.transform.GetComponentInChildren<CharacterGirl>() != null)
            transform.SetParent(null);
        StartCoroutine(HTimer.Timing(3, () =>
        {
            Destroy(goEffect);
        }));
        // A circle cast with zero direction returns every collider overlapping the 1.5-unit circle
        // around the bomb.
        RaycastHit2D[] hit =Physics2D.CircleCastAll(goBomb.transform.position, 1.5f, Vector2.zero);
        for (int i = 0; i < hit.Length; i++)
        {
            var targetItem = hit[i].collider.GetComponent<SceneItemBase>();
            if (targetItem != null&&targetItem is IBombListener) {
                (targetItem as IBombListener).OnBombTrigger();
            }
            if(hit[i].collider.CompareTag("brokenblock"))
            {
                hit[i].collider.GetComponent<SceneItemBase>().Switch(true);
            }
            // Rigidbodies that are not tagged Player or Creature get a 1000 push along the line
            // from the bomb; a 1.5 unit gap gives the same push as 0.1.
            if (hit[i].collider.GetComponent<Rigidbody2D>() != null
                && !hit[i].collider.CompareTag("Player") 
                && !hit[i].collider.CompareTag("Creature"))
            {
                Vector2 dir = hit[i].transform.position - goBomb.transform.position;
                hit[i].collider.GetComponent<Rigidbody2D>().AddForce(dir.normalized * 1000);
                // Scene items with ID "1204" and isTrigger set get an extra 2000 push on top of
                // the first.
                if (hit[i].collider.GetComponent<SceneItemBase>()!=null 
                    && hit[i].collider.GetComponent<SceneItemBase>().ID=="1204" 
                    && hit[i].collider.GetComponent<SceneItemBase>().isTrigger)
                {
                    hit[i].collider.GetComponent<Rigidbody2D>().AddForce(dir.normalized *2000);
                }

            }
            if (hit[i].collider.GetComponent<WaterItem>())
            {
                hit[i].collider.GetComponent<WaterItem>().Switch(true);
            }
        }
        // goBomb is nulled after Destroy so a later ExecuteSkillEnd takes the early return.
        Destroy(goBomb);
        goBomb = null;
        return true;
    }

    private bool HasFrontBackTarget()
    {
        bool targetCanbeBrust = false;
        // Uses the same 0.65 upright tolerance as the other characters, with a 0.2-unit square
        // probe one unit higher than theirs.
        if ((Mathf.Abs(Quaternion.Angle(transform.rotation, Quaternion.identity) + 0.35f) % 90f) <= 0.65f)
        {
            Collider2D[] target = Physics2D.OverlapBoxAll(new Vector2(transform.position.x, transform.position.y+1) + mHContoller.direction * 1.1f, new Vector2(0.2f, 0.2f), 0);
            if(target.Length<1&&GameUtils.CheckIsTrigger(target))
                targetCanbeBrust = true;
        }
        // Any collider on layer mask 16 within 0.1 units of the character's position blocks the
        // skill.
        Collider2D[] hitsSelf= Physics2D.OverlapCircleAll(transform.position, 0.1f, 16);
        if(hitsSelf.Length!=0)
            targetCanbeBrust = false;
        return targetCanbeBrust;
    }

    protected override void OnCharacterReset()
    {
        base.OnCharacterReset();
        if (goBomb != null)
        {
            Destroy(goBomb);
        }
        // The skill-count text is refreshed on every reset, even when no bomb existed.
        HWindowManager.Instance.GetWindow<UIControlWindow>().Refresh_text_skillCount();
    }

    public override void OnJump()
    {
        base.OnJump();
        GameObject effect = Instantiate(Resources.Load<GameObject>("Effect/effect_dust"));
        effect.transform.position = transform.position + Vector3.down * 0.24f;
        Destroy(effect, 0.35f);
    }

    public override void OnMove(Vector2 direction)
    {
        base.OnMove(direction);
        // Only horizontal input above 0.5 counts as running; slower or vertical movement keeps the
        // timer where it is.
        if(Mathf.Abs(direction.x) > 0.5f)
        {
        runTime += Time.deltaTime;
        if (runTime > 0.5f)
        {
            runTime = 0;
            PlayRunDust(direction);
        }
        }
    }

    public void PlayRunDust(Vector2 direction)
    {
        GameObject effect = Instantiate(Resources.Load<GameObject>("Effect/effect_rundust"));
        // The dust sits 0.4 below and 0.2 behind the movement direction, and it is flipped when
        // moving right.
        effect.transform.position = transform.position + Vector3.down * 0.4f + -new Vector3(direction.x,direction.y)*0.2f;
        effect.GetComponent<SpriteRenderer>().flipX = (direction.x > 0)?true:false;
        Destroy(effect, 0.4f);
    }

}
