using System.Linq;
using DG.Tweening;
using Holoville.HOTween.Path;
using Rooster;
using UnityEngine;

/// <summary>
/// An enemy ship: flies in, holds its place in the formation, dives and shoots
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Flying speed in units a second
    /// </summary>
    public float speed = 6f;

    /// <summary>
    /// Cached transform
    /// </summary>
    public Transform trans { get; private set; }

    /// <summary>
    /// The item it carries, 0 for none
    /// </summary>
    public int ItemId { get; set; }

    /// <summary>
    /// True while it dives
    /// </summary>
    public bool IsAttack { get; set; }

    /// <summary>
    /// Hit points
    /// </summary>
    public int hp { get; private set; }

    private Transform rowPoint;

    private float fallSpeed;

    void Awake()
    {
        trans = transform;
    }

    void Update()
    {
        trans.position += Vector3.down * (fallSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Sets its hit points
    /// </summary>
    public void ChangeHP(int hp)
    {
        this.hp = hp;
    }

    /// <summary>
    /// Flies through the path, then to its row point in the formation
    /// </summary>
    public void MovementByPathType1(Transform rowPoint, HOPath path)
    {
        Begin();
        this.rowPoint = rowPoint;
        Fly(path.Points.Append(rowPoint.position).ToArray());
    }

    /// <summary>
    /// Flies straight to its row point in the formation
    /// </summary>
    public void MovementByPoint(Transform rowPoint)
    {
        Begin();
        this.rowPoint = rowPoint;
        Fly(rowPoint.position);
    }

    /// <summary>
    /// Flies through the path of typePath 2
    /// </summary>
    public void MovementByPathType2(TypePath2 tp)
    {
        Begin();
        Fly(tp.path.Points);
    }

    /// <summary>
    /// Flies through the path
    /// </summary>
    public void MovementByPathType3(HOPath path, TypePath3 tp)
    {
        Begin();
        Fly(path.Points);
    }

    /// <summary>
    /// Moves to endMove at speed units a second
    /// </summary>
    public void MovementByPathType4(Transform endMove, float speed, int attackType)
    {
        Begin();
        trans.DOMove(endMove.position, speed).SetSpeedBased();
    }

    /// <summary>
    /// Flies straight to the point
    /// </summary>
    public void MovementByPointType5(Transform point)
    {
        Begin();
        Fly(point.position);
    }

    /// <summary>
    /// Falls straight down at a speed drawn from speedRange
    /// </summary>
    public void MovementByTypePath6(float[] speedRange)
    {
        Begin();
        fallSpeed = Random.Range(speedRange[0], speedRange[1]);
    }

    /// <summary>
    /// Dives out of the formation and flies back to its place
    /// </summary>
    public void Attack()
    {
        Dive(trans.position + Vector3.down * 4);
    }

    /// <summary>
    /// Dives along the attack path and flies back to its place
    /// </summary>
    public void AttackByPath(HOPath path)
    {
        Dive(path.Points);
    }

    /// <summary>
    /// Fires one bullet straight down
    /// </summary>
    public void Shoot()
    {
        PoolUtils.Spawn<EnemyBullet>("enemy_bullet", trans.position, Quaternion.identity);
    }

    private void Begin()
    {
        trans.DOKill();
        ItemId = 0;
        IsAttack = false;
        fallSpeed = 0;
    }

    private Tweener Fly(params Vector3[] points)
    {
        return trans.DOPath(points, speed, PathType.Linear, PathMode.Ignore, 10).SetSpeedBased();
    }

    private void Dive(params Vector3[] points)
    {
        trans.DOKill();
        IsAttack = true;
        Fly(points.Append(rowPoint.position).ToArray()).OnComplete(() => IsAttack = false);
    }
}
