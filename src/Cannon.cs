/*
 * Each frame, builds an aiming vector from the bullet start point toward the mouse. On a Fire1
 * press during the first minigame, it spawns a bullet and plays "Fire", unless the pointer is over
 * the BlockPointer element. GameManager enables it before the fight and calls Disable afterwards,
 * which triggers the "Disappear" animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Cannon : Singleton.Singleton<Cannon>
{
    [SerializeField] Animator animator;
    [SerializeField] GameObject cannon;
    [SerializeField] GameObject bulletPrefab;
    [SerializeField] Transform bulletStartPosition;
    [SerializeField] EventSystem eventSystem;

    public void Enable()
    {
        cannon.SetActive(true);
    }

    public void Update()
    {
        // The mouse position is converted with the start point's world z as the distance from the
        // camera. The start position is then subtracted to give the aim vector.
        var direction = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, bulletStartPosition.position.z)) - bulletStartPosition.position;
        direction.Normalize();

        if (Input.GetButtonDown("Fire1") && GameManager.Instance.minigameOne && !BlockPointer.Instance.Blocked )
        {
            Shoot(direction);
            AudioManager.Instance.Play(this, "Fire");
        }
    }

    private void Shoot(Vector3 dir)
    {
        // Spawned as a child of the start point, so it takes that point's pose, and its up axis
        // becomes Bullet's flight direction. Reparenting to the cannon keeps that world pose.
        var bullet = Instantiate(bulletPrefab, bulletStartPosition);
        bullet.transform.parent = transform;
        dir = new Vector3(dir.x, dir.y, 0);
        bullet.GetComponent<Bullet>().velocityDirection = dir;
        
    }

    public void Disable()
    {
        animator.SetTrigger("Disappear");
    }



}
