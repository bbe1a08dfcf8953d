-- 串口测试的数据库：构建时用 sqlite3 生成 Database.sdf（列的顺序不能变，程序按序号读列）
CREATE TABLE tbl_Pn (名称 nvarchar, 地址 nvarchar, 默认值 nvarchar, 当前值 nvarchar, 文件数据 nvarchar, 最小值 nvarchar, 最大值 nvarchar, 单位 nvarchar, 参数说明 nvarchar, 操作 int, 显示格式 int);
CREATE TABLE tbl_Un2 (名称 nvarchar, 地址 nvarchar, 默认值 nvarchar, 当前值 nvarchar, 文件数据 nvarchar, 最小值 nvarchar, 最大值 nvarchar, 单位 nvarchar, 参数说明 nvarchar, 操作 int, 显示格式 int);
CREATE TABLE tbl_P06 (名称 nvarchar, 地址 nvarchar, 默认值 nvarchar, 当前值 nvarchar, 最小值 nvarchar, 最大值 nvarchar, 参数说明 nvarchar, 操作 nvarchar, 显示格式 nvarchar);
CREATE TABLE tbl_P0E (名称 nvarchar, 地址 nvarchar, 默认值 nvarchar, 当前值 nvarchar, 最小值 nvarchar, 最大值 nvarchar, 参数说明 nvarchar, 操作 nvarchar, 显示格式 nvarchar);
CREATE TABLE tbl_P0F (名称 nvarchar, 地址 nvarchar, 默认值 nvarchar, 当前值 nvarchar, 最小值 nvarchar, 最大值 nvarchar, 参数说明 nvarchar, 操作 nvarchar, 显示格式 nvarchar);
CREATE TABLE tbl_cy (地址 nvarchar, 数据0 nvarchar, 数据1 nvarchar, 数据2 nvarchar, 数据3 nvarchar, 数据4 nvarchar, 数据5 nvarchar, 数据6 nvarchar, 数据7 nvarchar);
CREATE TABLE tbl_all01 (地址 nvarchar, 当前值 nvarchar, 文件名 nvarchar);

-- Pn001～Pn300：显示格式 0 无符号，1 有符号（限值按16位无符号存，65036 即 -500），2 十六进制逐位检查
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 300)
INSERT INTO tbl_Pn SELECT printf('参数%03d', i), printf('Pn%03d', i), '0', '0', '0', '0',
    CASE i % 10 WHEN 5 THEN '500' WHEN 0 THEN '531' ELSE '1000' END, '', '',
    1, CASE i % 10 WHEN 5 THEN 1 WHEN 0 THEN 2 ELSE 0 END FROM n;
UPDATE tbl_Pn SET 最小值 = '65036' WHERE 显示格式 = 1;

-- Un000～Un019：寄存器 2000 起，显示格式 0 无符号，1 有符号，2 十六进制(H.)，3 低字节二进制(B.)
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 19)
INSERT INTO tbl_Un2 SELECT printf('监视量%02d', i), printf('Un%03d', i), '0', '0', '0', '0', '65535', '', '', 0, i % 4 FROM n;

-- 显示格式为十六进制文本：0 无符号，1 有符号，80 以 n. 十六进制显示，81 n. 十六进制且有符号；操作 0 为只读
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 31)
INSERT INTO tbl_P06 SELECT printf('P6-%02d', i), printf('P6-%02d', i), '0', '0',
    CASE WHEN i = 9 OR i BETWEEN 20 AND 23 THEN '-1000' ELSE '0' END,
    CASE WHEN i BETWEEN 4 AND 7 THEN '65535' ELSE '1000' END, '',
    CASE WHEN i IN (0, 24, 31) THEN '0' ELSE '1' END,
    CASE WHEN i BETWEEN 4 AND 7 THEN '80' WHEN i = 9 OR i BETWEEN 20 AND 23 THEN '1' ELSE '0' END FROM n;
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 28)
INSERT INTO tbl_P0E SELECT printf('PE-%02d', i), printf('PE-%02d', i), '0', '0', '0', '65535', '', '0',
    CASE WHEN i IN (0, 1) THEN '80' ELSE '0' END FROM n;
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 20)
INSERT INTO tbl_P0F SELECT printf('PF-%02d', i), printf('PF-%02d', i), '0', '0', '-32768', '32767', '', '1',
    CASE WHEN i = 0 THEN '80' WHEN i = 8 THEN '81' ELSE '1' END FROM n;

-- 采样数据 512 行，每行 8 个寄存器
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 511)
INSERT INTO tbl_cy SELECT printf('0X%X', i * 8), '0', '0', '0', '0', '0', '0', '0', '0' FROM n;

INSERT INTO tbl_all01 SELECT 地址, '0', '' FROM tbl_Pn;
