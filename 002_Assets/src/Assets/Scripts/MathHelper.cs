/*
 * Static helpers used across gameplay: vector component setters, conversions between Vector2 and
 * the XZ plane, rotations and left/right tests on that plane, shuffles and percent-based random
 * picks, and lead aiming at a moving target. It also provides a table lookup for a half-sine hump,
 * layer masks, camera clip-plane size, and float comparisons within minFloat. Everything is
 * stateless apart from Unity's shared Random and the read-only table.
 */
using UnityEngine;


public class MathHelper {
	
	//用于快速计算山坡波的数据
	private const int halfSinDataCount = 61;
	/// <summary>
	/// Holds 61 samples read only by getHalfSinValue, which maps a 0–1 input to indices 0 through
	/// 60.
	/// </summary>
	private static float[] halfSinData = new float[]{
		0f,
		0.0344074072f,
		0.07081482f,
		0.109f,
		0.148740783f,
		0.1898148f,
		0.232f,
		0.275074083f,
		0.318814844f,
		0.363f,
		0.407407439f,
		0.4518148f,
		0.496f,
		0.5397407f,
		0.5828148f,
		0.625f,
		0.666074097f,
		0.7058148f,
		0.744f,
		0.78040737f,
		0.8148148f,
		0.847f,
		0.876740813f,
		0.9038148f,
		0.928f,
		0.9490741f,
		0.9668148f,
		0.981f,
		0.99140739f,
		0.9978148f,
		1f,
		0.9978148f,
		0.99140739f,
		0.981f,
		0.9668148f,
		0.9490741f,
		0.928f,
		0.9038148f,
		0.876740813f,
		0.8470001f,
		0.8148147f,
		0.78040737f,
		0.744f,
		0.7058149f,
		0.666074f,
		0.625f,
		0.582814872f,
		0.5397407f,
		0.496f,
		0.4518148f,
		0.407407463f,
		0.362999916f,
		0.3188148f,
		0.275074065f,
		0.232000127f,
		0.1898148f,
		0.148740739f,
		0.109f,
		0.0708148819f,
		0.03440737f,
		0f
	};
	

	#region Vector
	public static Vector3 setX( Vector3 vec3 , float x){
		return new Vector3(x , vec3.y , vec3.z );
	}
	public static Vector3 setY( Vector3 vec3 , float y){
		return new Vector3(vec3.x , y , vec3.z );
	}
	public static Vector3 setZ( Vector3 vec3 , float z){
		return new Vector3(vec3.x , vec3.y , z );
	}

	/// <summary>
	/// Drops y and moves z into the Vector2's y; for example, (1, 2, 3) gives (1, 3). vector2To3
	/// reverses this with y set to 0.
	/// </summary>
	public static Vector2 vector3To2( Vector3 vec3 ){
		return new Vector2( vec3.x , vec3.z );
	}
	public static Vector3 vector2To3( Vector2 vec2 ){
		return new Vector3( vec2.x , 0 , vec2.y );
	}

	public static Vector3[] vector2ArrayTo3( Vector2[] vec2s ){
		Vector3[] vec3s = new Vector3[ vec2s.Length ];
		for( int i = 0 ; i < vec2s.Length; i++ ){
			vec3s[i] = vector2To3( vec2s[i] );
		}
		return vec3s;
	}

	public static float getSqrDistance( Vector3 vec1 , Vector3 vec2 ){
		return (vec1 - vec2).sqrMagnitude;
	}

	/// <summary>
	/// Rotates the direction.
	/// </summary>
	/// <returns>The direction.</returns>
	/// <param name="direction">Direction.</param>
	/// <param name="angle">Angle. (Degree)</param>
	public static Vector2 rotateDirection( Vector2 direction , float angle ){
		// The angle is negated, so positive degrees turn clockwise with x to the right and y up;
		// for example, (1, 0) rotated 90 gives (0, -1).
		angle *= Mathf.Deg2Rad;
		float cos = Mathf.Cos( -angle );
		float sin = Mathf.Sin( -angle );
		return new Vector2(direction.x * cos - direction.y * sin,
		                   direction.x * sin + direction.y * cos);
	}
	/// <summary>
	/// This is the same rotation on the XZ plane; the input's y is ignored, and the result's y is
	/// always 0.
	/// </summary>
	public static Vector3 rotateDirection( Vector3 direction , float angle ){
		angle *= Mathf.Deg2Rad;
		float cos = Mathf.Cos( -angle );
		float sin = Mathf.Sin( -angle );
		return new Vector3(direction.x * cos - direction.z * sin ,
		                   0, 
		                   direction.x * sin + direction.z * cos );

	}

	/// <summary>
	/// 获取方向的右边的垂直向量
	/// </summary>
	/// <param name="direction">Direction.</param>
	public static Vector3 geDirectionRightNormal( Vector3 direction ){
		// (z, 0, -x) turns forward (0, 0, 1) into right (1, 0, 0); a zero input stays zero after
		// normalizing.
		return new Vector3(direction.z , 0, -direction.x).normalized;
	}
	public static Vector2 geDirectionRightNormal( Vector2 direction ){
		return new Vector2(direction.y , -direction.x ).normalized;
	}
	/// <summary>
	/// 判断方向在另一个方向的右边。
	/// </summary>
	/// <param name="me">Me.</param>
	/// <param name="other">Other.</param>
	public static bool isDirectionAtDirecitonRight( Vector2 me , Vector2 other ){
		// A positive dot with me's right normal means other lies to the right; for example, me (0,
		// 1) and other (1, 1) give dot 1 and true, while collinear directions give false.
		Vector2 rightNormal = new Vector2(me.y , -me.x);
		return Vector2.Dot( rightNormal , other) > 0;
	}
	public static bool isDirectionAtDirecitonRight( Vector3 me , Vector3 other ){
		Vector2 rightNormal = new Vector2(me.z , -me.x );
		return Vector2.Dot( rightNormal , vector3To2(other)) > 0;
	}
	public static bool isInRect( Rect rect , Vector2 pos ){
		// Edges count as inside, because every comparison is inclusive.
		if( pos.x >= rect.xMin && pos.x <= rect.xMax &&
		   pos.y >= rect.yMin && pos.y <= rect.yMax ){
			return true;
		}
		return false;
	}
	public static bool isTransfromAtTransformFront( Transform me , Transform other){
		Vector3 meToOther = other.position - me.position;
		// A target exactly level with me's forward plane gives dot 0 and counts as not in front.
		return Vector3.Dot( meToOther , me.forward ) > 0;
	}
	/// <summary>
    /// 获取Index不重合的随机数数组
	/// </summary>
	/// <param name="result">Result.</param>
	public static void getRandomNoRepeatNums( int[] result ){
		if( result == null ){
			return;
		}
		int count = result.Length;
		if( count <= 0 ){
			return;
		}

		for( int i = 0 ; i < count ; i++){
			result[i] = i;
		}
		for( int i = count-1; i > 0 ; i --){
			int swapIndex = Random.Range(0 , i+1);
			if( swapIndex != i ){
				int tmp = result[i];
				result[i] = result[swapIndex];
				result[swapIndex] = tmp;
			}
		}
	}
	/// <summary>
	/// This does the same shuffle into a new array, and returns null when n is 0 or less.
	/// </summary>
	public static int[] getRandomNoRepeatNums( int n ){
		if( n <= 0 ){
			return null;
		}
		int[] result = new int[n];
		for( int i = 0 ; i < n ; i++){
			result[i] = i;
		}
		for( int i = n-1; i > 0 ; i --){
			int swapIndex = Random.Range(0 , i+1);
			if( swapIndex != i ){
				int tmp = result[i];
				result[i] = result[swapIndex];
				result[swapIndex] = tmp;
			}
		}
		return result;
	}
	/// <summary>
	/// 获取一次概率，传0～1的值。即每次返回为true的概率
	/// </summary>
	/// <param name="p">概率，0～1</param>
	public static bool isProbabilityTrue( float p ){
		// p is scaled to percent and compared with a draw from 0 to 99; for example, 0.25 is true
		// for draws 0–24, or 25 in 100. Any p above 0.99 is always true, and p of 0 or less is
		// never true.
		int mode = 100;
		float modeRange = p * mode;
		int randomValue = Random.Range(0 , mode);
		return randomValue < modeRange;
	}
	/// <summary>
	/// 按t在两个概率序列之间插值
	/// </summary>
	/// <returns>The probability list.</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="t">T.</param>
	public static float[] lerpProbabilityList( float[] p1 , float[] p2 , float t){
		// The output length follows p1, so p2 needs at least as many entries.
		float[] ps = new float[ p1.Length ];
		for( int i = 0 ; i < p1.Length ; i++ ){
			ps[i] = Mathf.Lerp( p1[i] , p2[i] , t );
		}
		return ps;
	}
	/// <summary>
	/// 数列是否可用，返回false不能调用getRandomByProbalility
	/// </summary>
	/// <param name="p">P.</param>
	public static bool isProbabilityListAvaliable( float[] p ){
		if( p == null ){
			return false;
		}
		float value = 0;
		for( int i = 0 ; i < p.Length ; i++ ){
			value += p[i];
		}
		// Only a total below 0.1 is rejected; the entries are not required to sum to 1.
		if( value < 0.1f ){
			return false;
		}
		return true;
	}

	/// <summary>
	/// 通过概率序列获取随机index, 概率以0～1传入
	/// </summary>
	/// <returns>The value index.</returns>
	/// <param name="p">P.</param>
	public static int getRandomByProbalility( float[] p ){
		// Each entry except the last adds its rounded percent to a running threshold, and the last
		// index takes whatever remains. For example, {0.2, 0.3, 0.5} gives thresholds 20 and 50,
		// so draws 0–19 pick 0, 20–49 pick 1, and 50–99 pick 2. An empty array returns -1.
		int mode = 100;
		int randomValue = Random.Range(0 , mode);

		int lastValue = 0;
		for( int i = 0 ; i < p.Length-1 ; i++ ){
			lastValue += Mathf.RoundToInt( p[i] * mode );
			if( randomValue < lastValue ){
				return i;
			}
		}
		return p.Length-1;
	}
	
	// Returns the index of the true-valued element to be chosen at random.
	// If there are no true values, then returns -1.
	public static int getRandomIndexByTrue(bool[] l) {
		
		// Count the number of true values
		int count = 0;
		for (int i = 0; i < l.Length; i++)
		{
			if (l[i])
				count += 1;
		}
		
		// Pick a random true value
		int choice = UnityEngine.Random.Range(0, count);
		
		// Find the index of the true value to return
		int count2 = 0;
		for (int i = 0; i < l.Length; i++)
		{
			if (l[i])
			{
				if (count2 == choice)
					return i;
				count2++;
			}
		}
		
		// No true values in l.
		return -1;
	}
	public static Color setAlpha( Color color , float alpha ){
		return new Color(color.r , color.g , color.b , alpha);
	}
	/// <summary>
	/// Tests pos against every edge, from each vertex to the next and wrapping at the end. pos must
	/// lie strictly to the right of each edge on the XZ plane, so it fits convex outlines of any
	/// vertex count listed clockwise with x right and z up. Points on an edge give false, and an
	/// empty array gives true.
	/// </summary>
	public static bool isPosInRectangle( Vector3 pos , Vector3[] vecs ){
		for( int i = 0 ; i < vecs.Length ; i++ ){
			if( i == vecs.Length - 1 ){
				if( !MathHelper.isDirectionAtDirecitonRight( vecs[0] - vecs[i] , pos - vecs[i]) ){
					return false;
				}
			}else{
				if( !MathHelper.isDirectionAtDirecitonRight( vecs[i+1] - vecs[i] , pos - vecs[i]) ) {
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// 计算子弹击中匀速直线运动目标时的位置
	/// </summary>
	/// <returns>The hit position.</returns>
	/// <param name="mePos">Me position.</param>
	/// <param name="targetPos">Target position.</param>
	/// <param name="speed_me">Speed_me.</param>
	/// <param name="velocity_target">Velocity_target.</param>
	public static Vector3 getHitPos( Vector3 mePos , Vector3 targetPos , float speed_me , Vector3 velocity_target ){
		// Solves the triangle of target path, bullet path and current separation using the law of
		// cosines, where t is the distance the target moves. For example, with me at the origin, a
		// target at (10, 0, 0) moving (0, 0, 1) and bullet speed 2: x_a = -3, x_b = 0 and x_c =
		// 100, so the roots are about ±5.77 and the hit point is (10, 0, 5.77). A near-zero bullet
		// or target speed returns targetPos unchanged.
		Vector3 hitPos = targetPos;
		
		//目标速度， 速度<=0， 返回targetPos
		float speed_target = velocity_target.magnitude;
		if( Mathf.Abs( speed_me ) < 0.1f){
			return hitPos;
		}
		if( Mathf.Abs( speed_target ) < 0.01f ){
			return targetPos;
		}
		
		Vector3 target2me = mePos - targetPos;
		
		Vector3 target_v_normal = velocity_target.normalized;
		
		float targetVA = Vector3.Angle(target2me , target_v_normal);
		float distance = target2me.magnitude;
		
		//速度相等
		if( Mathf.Abs(speed_target-speed_me) < 0.01f ){
			// With equal speeds the quadratic term vanishes, leaving the single solution d / (2
			// cos θ).
			float t = distance / (2 * Mathf.Cos( targetVA * Mathf.Deg2Rad));		//时间
			hitPos = targetPos + target_v_normal * t;
		}else{
			float x_a = 1- Mathf.Pow( speed_me/speed_target  ,2);
			
			
			float x_b = - (2 * distance *  Mathf.Cos( targetVA*Mathf.Deg2Rad ) );
			float x_c = distance*distance;
			float delta = x_b*x_b - 4*x_a*x_c;
			if( delta >= 0 ){
				float sqrtDelta = Mathf.Sqrt(delta);
				
				float t1 = (-x_b + sqrtDelta)/(2*x_a);
				float t2 = (-x_b - sqrtDelta)/(2*x_a);
				float t = 1;
				
				// Prefers the smaller non-negative root; if both roots are negative, t stays 1.
				if( t1>=0&&t2>=0){
					if( t1 <= t2){
						t = t1;
					}else{
						t = t2;
					}
				}else if( t1 >= 0 ){
					t = t1;
				}else if( t2 >= 0){
					t = t2;
				}
				hitPos = targetPos + target_v_normal*t;
			}else{
				Debug.LogError("can't hit");
			}
		}
		return hitPos;
	}

	/// <summary>
	/// time：0~1
	/// </summary>
	/// <param name="time">Time.</param>
	public static float getHalfSinValue( float time ){

		// Scales the input to a table index and truncates it; for example, 0.5 gives index 30.
		// Inputs that scale above 58.5, such as 0.99, which gives 59.4, read the last entry.
		time *= halfSinDataCount - 1;
		int currentIndex = (int)time;
		if( time > halfSinDataCount - 1.5f ){
			currentIndex = halfSinDataCount - 1;
		}
		return halfSinData[currentIndex];
	}
	/// <summary>
	/// 修复角度，使正数部分在0～180，负数部分在-180～0
	/// </summary>
	/// <returns>The fixed angle.</returns>
	/// <param name="angle">Angle.</param>
	public static float getFixedAngle( float angle){
		// Only angles above 180 are shifted, so 270 becomes -90, while values of 180 or less,
		// including negatives, are returned unchanged.
		if( angle > 180 ){
			angle -= 360;
		}
		return angle;
	}




	public static LayerMask nothingLayer{
		get{
			return 0;
		}
	}
	public static LayerMask everythingLayer{
		get{
			return ~0;
		}
	}
	public static LayerMask getLayerMaskByLayerCount( int layerCount ){
		// Clamps to 0–31 and returns a mask with just that bit set; for example, 8 gives 256.
		layerCount = Mathf.Clamp( layerCount , 0 , 31);
		return ( (LayerMask)Mathf.RoundToInt( Mathf.Pow( 2 , layerCount )));
	}

	public static Vector2 getRandomPosInRect( Rect rect ){
		return new Vector2(Random.Range(rect.x , rect.xMax) , Random.Range(rect.y , rect.yMax));
	}

	/// <summary>
	/// 计算camera中，z軸位置的窗口平面的高和宽
	/// </summary>
	/// <param name="camera">Camera.</param>
	/// <param name="zPosInCameraSpace">Z position in camera space.</param>
	public static void calculateClipPlaneSize( Camera camera , float zPosInCameraSpace , 
	                                          out float clipPlaneHeight , out float clipPlaneWidth ){
		// Height is 2 · z · tan(fov / 2); for example, fov 60 at z 10 gives about 11.55, and width
		// is that height times the aspect ratio.
		clipPlaneHeight = Mathf.Tan( camera.fov / 2 * Mathf.Deg2Rad) * zPosInCameraSpace * 2;
		clipPlaneWidth = clipPlaneHeight * camera.aspect;
	}
	




	public static T[] get2DArrayLine<T>( T[,] twoDArray , int lineNum ){
		// lineNum picks an index in the first dimension, and the row is copied across the second.
		// A null array or an out-of-range row returns null.
		if( twoDArray == null || lineNum < 0 || lineNum >= twoDArray.GetLength(0) ){
			return null;
		}
		T[] result = new T[twoDArray.GetLength(1)];
		for( int i = 0 ; i < result.Length ; i++){
			result[i] = twoDArray[lineNum , i];
		}
		return result;
	}

	public static Vector2 scaleRange( Vector2 range , float scale ){
		// Scales around the midpoint, and Abs makes the result ascending; for example, (2, 6) or
		// (6, 2) with scale 2 both give (0, 8).
		float center = (range.x + range.y) *0.5f;
		float scaleRange = Mathf.Abs( range.y - center );
		return new Vector2( center - scale * scaleRange , center + scale * scaleRange );
	}

	#endregion
	#region Float

	public static bool isFloatZero( float a ){
		// The tolerance is an absolute 0.000001, not relative to the size of the values compared.
		return Mathf.Abs(a) < minFloat;
	}

	public static bool isFloatEqual( float a , float b ){
		return Mathf.Abs(a - b) < minFloat;
	}

	#endregion

	#region Float

	public const float minFloat = 0.000001f;
	#endregion

	#region Vector2

	public static bool isVector2Equal( Vector2 v1, Vector2 v2 ){

		return Mathf.Abs(v1.x - v2.x) < minFloat && Mathf.Abs(v1.y - v2.y) < minFloat;
	}

	#endregion

	#region Vector3
	public static bool isVector3Equal( Vector3 v1, Vector3 v2 ){

		return Mathf.Abs(v1.x - v2.x) < minFloat && Mathf.Abs(v1.y - v2.y) < minFloat && Mathf.Abs(v1.z - v2.z) < minFloat;

	}
	#endregion

	#region Rect


	/// <summary>
	/// 将左下角为原点  长宽都为1的规范坐标系转换为真实坐标系
	/// 
	/// </summary>
	/// <returns>The relative2 real.</returns>
	/// <param name="r">Rect.</param>
	public static Rect rectRelative2Real( Rect r ){
		// Multiplies the normalized rect by screen size; for example, (0.5, 0, 0.5, 1) on 800×600
		// gives (400, 0, 400, 600).
		return new Rect(r.x * Screen.width , r.y * Screen.height , r.width * Screen.width , r.height * Screen.height);
	}
	
	#endregion
}
