/*
 * Turns integer status codes from a licensing layer into user-facing Chinese messages, and can
 * show them in a Windows Forms dialog. GetErrorMessage is a stateless lookup with a catch-all
 * default. ShowErrorMessage gets that text first, then adds the numeric code to the dialog caption
 * for any nonzero code. Neither method keeps shared state, so they can be called in any order; the
 * dialog path needs a reference to System.Windows.Forms.
 */
namespace Welvivio.Library.LicenseErrorCode
{
    /// <summary>
    /// All members are static, so callers use the class directly without creating an instance.
    /// </summary>
    public class ErrorCode
    {
        /// <summary>
        /// Shows one modal OK dialog with an information-style icon and returns only after the user
        /// closes it. The Title parameter is reassigned locally, so the caller's string is left as
        /// it was.
        /// </summary>
        public static void ShowErrorMessage(int Code, string Title)
        {
            // The message is looked up before the title is changed, so the dialog text depends
            // only on Code and never on Title.
            string ErrorMessage = GetErrorMessage(Code);
            // A success code of 0 leaves the caption exactly as passed in, even when it is null or
            // empty. The code number is added only for nonzero codes.
            if (Code != 0)
            {
                // With no caller title, the caption becomes just the fixed prefix plus the code.
                // For example, Code 0x101 gives the prefix followed by "257".
                if (string.IsNullOrEmpty(Title))
                {
                    // Code.ToString() writes the value in decimal, so a hex label such as 0x10B
                    // shows up as 267 in the caption.
                    Title = "错误码:" + Code.ToString();
                }
                else
                {
                    // With a caller title such as "Login" and Code 0x101, the caption is "Login--"
                    // plus the prefix and "257", with the caller text kept in front.
                    Title = Title + "--错误码:" + Code.ToString();
                }
            }
            // MessageBox.Show is a blocking UI call, so calling this from a non-UI or service
            // context would stop that thread until someone answers the dialog.
            System.Windows.Forms.MessageBox.Show(ErrorMessage, Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Maps a code to its message text through one switch. It has no side effects and never
        /// returns null, because every path assigns a string literal.
        /// </summary>
        public static string GetErrorMessage(int Code)
        {
            // The empty initial value is always overwritten: either a case label or the default
            // branch assigns ErrorMsg before the return.
            string ErrorMsg = "";
            // Case labels mix hexadecimal and decimal literals but form one set of values. 280 is
            // 0x118, 300 is 0x12C, 370 is 0x172, 380 is 0x17C and 520 is 0x208. Before adding a
            // label, check its numeric value against both notations, because a repeated value is a
            // compile error.
            switch (Code)
            {
                // Code 0 is the only success value. It returns a success message, which
                // ShowErrorMessage still displays using the caller's own title.
                case 0: ErrorMsg = "执行成功！"; break;
                // The codes are roughly grouped by their high bits, for example 0x1xx, 0x2xx,
                // 0x5xx–0x8xx and 0xAxx. The switch does not depend on this grouping; it only
                // affects where a new entry is easiest to find.
                case 0x101: ErrorMsg = "服务应答错误，请检查服务器地址及端口设置"; break;
                case 0x102: ErrorMsg = "错误的上下文句柄"; break;
                case 0x103: ErrorMsg = "不合法的参数输入，请检查参数"; break;
                case 0x104: ErrorMsg = "分配的存储区域太小"; break;
                case 0x105: ErrorMsg = "错误的产品识别码(Application Data),请检查所使用的头文件/类文件与连接库是否与产品匹配"; break;
                case 0x106: ErrorMsg = "心跳线程错误"; break;
                case 0x108: ErrorMsg = "由于网络原因，您的计算机无法在线激活，请使用离线激活方式"; break;
                case 0x109: ErrorMsg = "服务器返回结果为空"; break;
                case 0x10A: ErrorMsg = "错误的命令类型"; break;
                case 0x10B: ErrorMsg = "您的计算机没有有效的授权许可，请联系软件供应商索取"; break;
                case 0x10C: ErrorMsg = "上下文句柄错误，或还没有登陆，请检查参数或重新登陆"; break;
                case 0x10E: ErrorMsg = "无效的本地许可数据文件"; break;
                case 0x110: ErrorMsg = "没有找到本地授权码对应的许可数据文件"; break;
                case 0x111: ErrorMsg = "本地授权许可数据文件签名不正确"; break;
                case 0x112: ErrorMsg = "运行时错误"; break;
                case 0x113: ErrorMsg = "线程错误"; break;
                case 0x114: ErrorMsg = "没有找到相应的本地授权许可数据文件"; break;
                case 0x115: ErrorMsg = "本地内部错误"; break;
                case 0x116: ErrorMsg = "许可数据文件获取不完整"; break;
                case 0x117: ErrorMsg = "授权点数已经用完"; break;
                case 280: ErrorMsg = "内存分配空间不足"; break;
                case 0x119: ErrorMsg = "获取授权时只能插入一个USB存储器"; break;
                case 0x11A: ErrorMsg = "请插入存储授权的USB存储器"; break;
                case 0x11B: ErrorMsg = "获取USB存储器指纹出错"; break;
                case 0x11C: ErrorMsg = "授权码输入错误，请检查授权码拼写是否正确"; break;
                // The lowercase hex digits here and further down are equal in value to uppercase
                // ones, so 0x11d is the same as 0x11D.
                case 0x11d: ErrorMsg = "发现本地系统时间篡改。当前时间比最近一次使用时间还要早"; break;
                case 0x123: ErrorMsg = "授权码已从本机迁出"; break;
                case 0x126: ErrorMsg = "集团授权的HOST设置为空，或未设置集团服务器地址"; break;
                case 0x127: ErrorMsg = "服务器类型与配置文件指定的类型或当前的操作类型不匹配"; break;
                case 0x12A: ErrorMsg = "升级串内容不正确"; break;
                case 0x12B: ErrorMsg = "不支持的升级串版本"; break;
                case 300: ErrorMsg = "授权码类型与操作不匹配"; break;
                case 0x12E: ErrorMsg = "升级串格式不正确，请确认是否拷贝完整"; break;
                case 0x133: ErrorMsg = "单机授权配置文件格式错误或操作错误"; break;
                case 0x171: ErrorMsg = "该授权码不支持借出操作"; break;
                case 370: ErrorMsg = "该授权码不支持提前返还操作"; break;
                case 0x173: ErrorMsg = "授权码已被借出，必须返还后才能再次借出"; break;
                case 0x174: ErrorMsg = "借出串格式不正确"; break;
                case 0x176: ErrorMsg = "借出串的类型不正确或不支持"; break;
                case 0x177: ErrorMsg = "借出串数据不正确"; break;
                case 0x179: ErrorMsg = "授权码已返还"; break;
                case 0x17A: ErrorMsg = "没有更多的可借出用户数"; break;
                case 0x17B: ErrorMsg = "错误的借出时长，必须大于1天并小于最大借出时长限制"; break;
                case 380: ErrorMsg = "不能对同一台机器上的授权进行借出操作"; break;
                case 0x17E: ErrorMsg = "当前没有可借出的集团授权码"; break;
                case 0x182: ErrorMsg = "请插入对应的比特ID硬件"; break;
                case 0x183: ErrorMsg = "比特ID访问错误，开发商不匹配"; break;
                case 0x184: ErrorMsg = "比特ID读错误"; break;
                case 0x185: ErrorMsg = "比特ID写错误"; break;
                case 0x186: ErrorMsg = "比特ID未初始化"; break;
                case 0x191: ErrorMsg = "升级或借出的产品不匹配"; break;
                case 0x195: ErrorMsg = "许可文件数据不匹配"; break;
                case 0x196: ErrorMsg = "许可文件数据丢失或不存在"; break;
                case 0x197: ErrorMsg = "许可文件操作错误"; break;
                case 0x201: ErrorMsg = "客户端会话超时，需要重新登录"; break;
                case 0x204: ErrorMsg = "服务器内部异常错误"; break;
                case 0x206: ErrorMsg = "授权产品已禁用"; break;
                case 0x207: ErrorMsg = "开发商被禁用"; break;
                case 520: ErrorMsg = "服务器没有响应。请检查服务器地址是否正确，相应的端口是否打开，或与开发商联系"; break;
                case 0x20A: ErrorMsg = "产品不匹配，SN不属于该应用程序"; break;
                case 0x212: ErrorMsg = "该用户被集团服务管理员踢出，几分钟后才能再次登录"; break;
                case 0x213: ErrorMsg = "授权码由于连接服务器过于频繁被列入黑名单，或集团授权客户端被访问规则禁止"; break;
                case 0x214: ErrorMsg = "用户数超出集团服务访问规则限制"; break;
                case 0x503: ErrorMsg = "功能不可以用，请联系开发商"; break;
                case 0x504: ErrorMsg = "特征项类型不匹配"; break;
                case 0x505: ErrorMsg = "加解密数据长度超过限制"; break;
                case 0x509: ErrorMsg = "特征项已过期"; break;
                case 0x601: ErrorMsg = "指定的配置项没有找到"; break;
                case 0x602: ErrorMsg = "配置项索引超过限制"; break;
                case 0x603: ErrorMsg = "配置项容量超过限制"; break;
                case 0x604: ErrorMsg = "配置项数量超过限制"; break;
                case 0x701: ErrorMsg = "授权码已经过期"; break;
                case 0x702: ErrorMsg = "在线用户数超过限制"; break;
                case 0x703: ErrorMsg = "激活的机器数量已达上限，授权码不能在更多的机器上使用"; break;
                case 0x704: ErrorMsg = "授权码使用次数已达上限，不能继续登录"; break;
                case 0x705: ErrorMsg = "授权码被禁用"; break;
                case 0x706: ErrorMsg = "指定的授权码没有找到，请确认授权码格式、服务器地址是否正确以及授权码与产品是否一致"; break;
                case 0x707: ErrorMsg = "同一台客户端登陆次数超过限制"; break;
                case 0x708: ErrorMsg = "执行命令次数超过限制"; break;
                case 0x709: ErrorMsg = "授权码连接服务器次数过于频繁，被暂时禁用"; break;
                case 0x70c: ErrorMsg = "IP地址被禁用，请联系开发商"; break;
                // This text matches the text for 0x11A, so two different codes can produce the
                // same message. A caller cannot recover the code from the text alone, which is why
                // ShowErrorMessage puts the number in the caption.
                case 0x70d: ErrorMsg = "请插入存储授权的USB存储器"; break;
                case 0x70e: ErrorMsg = "无效的授权码格式"; break;
                case 0x70f: ErrorMsg = "升级授权码次数过于频繁，请过一段时间再进行升级操作"; break;
                case 0x712: ErrorMsg = "特征项容量已用尽，需要等待其它进程或客户端释放"; break;
                case 0x713: ErrorMsg = "特征项还没有被使用，无需释放"; break;
                case 0x714: ErrorMsg = "授权码类型不支持所请求的操作"; break;
                case 0x716: ErrorMsg = "请求码错误"; break;
                case 0x717: ErrorMsg = "请求码已经过期，请重新产生新的请求码"; break;
                case 0x718: ErrorMsg = "请求码已经成功使用过一次，请重新产生新的请求码"; break;
                case 0x719: ErrorMsg = "授权码转移的机器数量超过限制"; break;
                case 0x71a: ErrorMsg = "机器被禁用"; break;
                case 0x71b: ErrorMsg = "授权码转移的次数超过限制"; break;
                case 0x71c: ErrorMsg = "授权码不允许转移"; break;
                case 0x71d: ErrorMsg = "无效的XML格式"; break;
                case 0x71e: ErrorMsg = "授权码不匹配"; break;
                case 0x71f: ErrorMsg = "该授权码在多台机器激活"; break;
                case 0x720: ErrorMsg = "没有找到激活的机器信息"; break;
                case 0x721: ErrorMsg = "没有找到升级记录"; break;
                case 0x729: ErrorMsg = "虚拟机授权被禁用"; break;
                case 0x72c: ErrorMsg = "客户端版本太低，不能支持此授权类型或功能"; break;
                case 0x72d: ErrorMsg = "机器已被回收"; break;
                case 0x72f: ErrorMsg = "不支持授权借出，请升级集团服务和扩展模块版本到最新"; break;
                case 0x741: ErrorMsg = "未找到比特ID硬件"; break;
                case 0x743: ErrorMsg = "比特ID硬件不匹配"; break;
                case 0x744: ErrorMsg = "比特ID硬件未注册"; break;
                case 0x745: ErrorMsg = "比特ID已被禁用"; break;
                case 0x747: ErrorMsg = "比特ID已与其它授权码绑定"; break;
                case 0x748: ErrorMsg = "比特ID安全数据不合法"; break;
                case 0x749: ErrorMsg = "比特ID的授权类型不匹配"; break;
                case 0x751: ErrorMsg = "自定义终端标识没有找到，请检查该标识是否导入、标识输入是否正确、和授权码是否匹配"; break;
                case 0x753: ErrorMsg = "该自定义终端标识对应的机器数已经超过限制"; break;
                case 0x754: ErrorMsg = "该自定义终端标识失效"; break;
                case 0x755: ErrorMsg = "客户端没有输入自定义终端标识"; break;
                case 0x780: ErrorMsg = "授权码的验证到期，为了正常使用，请再次认证以延长授权码使用期限"; break;
                case 0x781: ErrorMsg = "机器硬件信息不匹配，请重新认证"; break;
                case 0x783: ErrorMsg = "没有可用的授权码"; break;
                case 0x784: ErrorMsg = "没有可用的模块"; break;
                case 0x785: ErrorMsg = "演示授权不支持升级操作"; break;
                case 0x786: ErrorMsg = "虚拟机被禁止"; break;
                case 0x787: ErrorMsg = "授权码状态不可用"; break;
                case 0x788: ErrorMsg = "不允许通过远程桌面访问"; break;
                case 0x801: ErrorMsg = "该授权码类型不支持升级操作"; break;
                case 0x802: ErrorMsg = "授权码类型为本地授权"; break;
                case 0x803: ErrorMsg = "下载次数超过限制"; break;
                case 0x804: ErrorMsg = "升级码签名验证失败，请检查产品是否匹配"; break;
                case 0x806: ErrorMsg = "升级码失效，已使用了更新的升级码"; break;
                case 0x807: ErrorMsg = "本地系统时间错误，请检查系统时间及时区设置"; break;
                case 0xa01: ErrorMsg = "扩展模块签名验证失败，文件可能损坏"; break;
                case 0xa03: ErrorMsg = "集团服务配置文件错误"; break;
                case 0xa04: ErrorMsg = "用户名或密码错误"; break;
                case 0xa06: ErrorMsg = "旧密码错误"; break;
                case 0xa07: ErrorMsg = "两次输入的密码不匹配"; break;
                case 0xa09: ErrorMsg = "上传新的扩展模块出错"; break;
                case 0xa11: ErrorMsg = "加载扩展模块失败"; break;
                case 0xa12: ErrorMsg = "指定的页面不存在"; break;
                case 0xa15: ErrorMsg = "不合法的集团服务访问规则设置"; break;
                case 0xa16: ErrorMsg = "同样的集团服务访问规则已经存在"; break;
                case 0xa21: ErrorMsg = "客户端借出时长太短"; break;
                case 0xa22: ErrorMsg = "客户端借出时长超过限制"; break;
                case 0xa23: ErrorMsg = "集团授权用户数达到保留下限，不能借出"; break;
                case 0xa31: ErrorMsg = "集团授权客户端版本太低，不能支持所需的操作"; break;
                case 0xa32: ErrorMsg = "扩展模块版本太低，不能支持所需的操作"; break;
                // Any value without a label, including negative numbers and gaps such as 0x107 or
                // 0x10D, falls through to one generic unavailable-license message. An unknown code
                // is therefore never reported as a separate error.
                default:
                    ErrorMsg = "许可证不可用"; break;
            }
            // Returns the selected literal directly. Callers that compare against these strings
            // depend on the exact wording, so editing a message text can change their behavior.
            return ErrorMsg;
        }
    }
}
