/*
 * Turns a ballistic type into a bullet object. Both sine types build a SinBullet, and the reversed
 * one sets its take-back flag. The straight type builds an AngleBullet heading along _angle. Any
 * other type returns null, which callers add to the bullet list as-is.
 */
using UnityEngine;

public class BulletFactory
{
    public static BulletBase CreateButtle(GlobalData.BulletBallistic _type, Vector3 _startPos, GameObject _targetPoint, GameObject _bulletBelong, int _index, int _attack, float _angle = 0)
    {
        //子弹工厂生成子弹
        //_startPos       子弹出生点
        //_targetPoint    子弹目标碰撞点
        //_bulletBelong   子弹所属对象
        //_index          子弹ID
        switch (_type)
        {
            //正弦
            case GlobalData.BulletBallistic.Buttet_Sin:
                return new SinBullet(_index, _attack, _startPos, _targetPoint, _bulletBelong);
            //反正弦
            case GlobalData.BulletBallistic.Buttet_ASin:
                return new SinBullet(_index, _attack, _startPos, _targetPoint, _bulletBelong, true);
            //直线
            case GlobalData.BulletBallistic.Buttet_Angle:
                return new AngleBullet(_index, _angle, _attack, _startPos, _targetPoint, _bulletBelong);
            default:
                return null;
        }
    }
}
